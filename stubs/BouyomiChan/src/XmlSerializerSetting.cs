// Stands in for BouyomiChan: the FNF.XmlSerializerSetting types that plug-in settings build on.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace FNF.XmlSerializerSetting
{
    /// <summary>
    /// Settings kept as the public fields of the subclass, written to a file as XML.
    /// </summary>
    public abstract class SettingsBase
    {
        /// <summary>
        /// Loads the file, when there is one, into this same instance, then calls ReadSettings.
        /// </summary>
        public void Load(string path)
        {
            if (File.Exists(path))
            {
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                object loaded;
                using (FileStream fs = File.OpenRead(path))
                {
                    loaded = serializer.Deserialize(fs);
                }
                foreach (FieldInfo field in this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(this, field.GetValue(loaded));
                }
            }
            this.ReadSettings();
        }

        /// <summary>
        /// Calls WriteSettings, then writes this instance to the file.
        /// </summary>
        public void Save(string path)
        {
            this.WriteSettings();
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            using (FileStream fs = File.Create(path))
            {
                serializer.Serialize(fs, this);
            }
        }

        public abstract void ReadSettings();

        public abstract void WriteSettings();
    }

    /// <summary>
    /// What the host shows in a plug-in's settings window.
    /// </summary>
    public interface ISettingFormData
    {
        string Title { get; }
        bool ExpandAll { get; }
        SettingsBase Setting { get; }
    }

    /// <summary>
    /// One page of a plug-in's settings window, shown in a PropertyGrid.
    /// </summary>
    public interface ISettingPropertyGrid
    {
        string GetName();
    }
}
