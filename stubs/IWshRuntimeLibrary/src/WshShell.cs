// Stands in for the Windows Script Host object model (IWshRuntimeLibrary): the shell's shortcut object.
// A shortcut is kept as a small text file of "Name=value" lines.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// The shell object that makes shortcut objects.
    /// </summary>
    public class WshShell
    {
        /// <summary>
        /// The shortcut at pathLink: read from the file when it exists, otherwise a new one to be saved there.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new IWshShortcut_Class(pathLink);
        }
    }

    /// <summary>
    /// A shortcut file.
    /// </summary>
    public class IWshShortcut_Class
    {
        public string FullName { get; private set; }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
        public string IconLocation { get; set; }
        public string Description { get; set; }

        internal IWshShortcut_Class(string pathLink)
        {
            FullName = Path.GetFullPath(pathLink);
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(FullName))
            {
                foreach (string line in File.ReadAllLines(FullName, Encoding.UTF8))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
            TargetPath = Get(values, "TargetPath");
            Arguments = Get(values, "Arguments");
            WorkingDirectory = Get(values, "WorkingDirectory");
            IconLocation = Get(values, "IconLocation");
            Description = Get(values, "Description");
        }

        private static string Get(Dictionary<string, string> values, string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : "";
        }

        /// <summary>
        /// Writes the shortcut file.
        /// </summary>
        public void Save()
        {
            File.WriteAllLines(FullName, new string[]
            {
                "TargetPath=" + TargetPath,
                "Arguments=" + Arguments,
                "WorkingDirectory=" + WorkingDirectory,
                "IconLocation=" + IconLocation,
                "Description=" + Description,
            }, Encoding.UTF8);
        }
    }
}
