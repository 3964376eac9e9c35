using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// Key/value store for progress and settings. Values live in memory until Flush writes them all
    /// to one file in the personal folder; the file is read back at first use.
    /// </summary>
    public static class Storage
    {
        private const string StorageFile = "storage.json";
        private static Dictionary<string, string> _values;

        private static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StorageFile); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        /// <summary>
        /// Returns the stored text, or null when the key was never saved.
        /// </summary>
        public static string LoadInfo(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public static void SaveInfo(string key, string value)
        {
            Values[key] = value;
        }

        public static void Flush()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
