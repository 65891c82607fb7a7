/*
 * Saves configuration objects as XML and loads them back. A subclass instance writes itself to
 * FilePath with SaveXMLConfigure, and LoadXMLConfigure<T> reads one from a given path. When
 * loading fails, a fresh T is built, its SetDefault runs and it saves itself, so a usable object
 * still comes back. Every failure is only written to the console, never thrown.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace Calvivel.Lib.Configure
{
    public abstract class AbstractConfigure
    {
        public string FilePath { get; set; }

        public AbstractConfigure()
        {
            // FilePath is a public property, so it is written into the XML and restored on load.
            this.FilePath = "";
        }
        public void SaveXMLConfigure()
        {
            // Serializes by runtime type so subclass members are included; FileMode.Create
            // truncates an existing file.
            XmlSerializer s = new XmlSerializer(this.GetType() );

            try
            {
                using (FileStream stream = new FileStream(this.FilePath, System.IO.FileMode.Create))
                {
                    s.Serialize(stream, this);
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        public static T LoadXMLConfigure<T>(string filePath)
        {
            XmlSerializer s = new XmlSerializer(typeof(T));
            T conf = default(T);
            try
            {
                using (FileStream stream = new FileStream(filePath, FileMode.Open))
                {
                    conf = (T)s.Deserialize(stream);
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                try
                {
                    // T needs a public parameterless constructor here. The default is saved to
                    // whatever FilePath it holds after SetDefault, and a failed save still returns
                    // the default object.
                    conf = (T)Activator.CreateInstance(typeof(T));
                    System.Reflection.MethodInfo methodInfo = typeof(T).GetMethod("SetDefault");
                    methodInfo.Invoke(conf, null);
                    methodInfo = typeof(T).GetMethod("SaveXMLConfigure");
                    methodInfo.Invoke(conf, null);
                }
                catch (Exception e2)
                {
                    System.Console.WriteLine(e2.Message);
                }
            }

            // Stays default(T) only when even the fallback instance cannot be created.
            return conf;
        }

        public abstract void SetDefault();
    }
}
