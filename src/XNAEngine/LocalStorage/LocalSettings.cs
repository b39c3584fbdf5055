using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CysaTix.XNAEngine.LocalStorage
{
    /// <summary>
    /// Keeps string values by key in one file in the user's local application data folder; each
    /// change is saved at once.
    /// </summary>
    public static class LocalSettings
    {
        private static Dictionary<string, string> _values;

        private static string FilePath
        {
            get
            {
                // The Create option makes the base folder exist; the subfolder is only made on
                // save.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.Create),
                    "CrazyOwl", "settings.xml");
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                // The file is read once, on first access, and later changes to it are not seen. A
                // key repeated in the file makes ToDictionary throw.
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? XDocument.Load(FilePath).Root.Elements().ToDictionary(f => (string)f.Attribute("Key"), f => f.Value)
                        : new Dictionary<string, string>();
                return _values;
            }
        }

        public static string GetValue(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public static void SetValue(string key, object value)
        {
            // A null value throws here. Every value is kept, and read back, as its string form.
            Values[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // The whole set is rewritten on each call.
            new XElement("Settings", Values.Select(f => new XElement("Value", new XAttribute("Key", f.Key), f.Value))).Save(FilePath);
        }
    }
}
