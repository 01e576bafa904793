// Stand-in for the phone's key/value stores behind Preferences and SecureStorage: a JSON file in
// the data folder, read once per data folder and written through on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    internal sealed class KeyValueFile
    {
        internal static readonly KeyValueFile Preferences = new KeyValueFile("preferences.json");
        /// <summary>
        /// Secure storage is kept here as plain, unencrypted JSON text, whereas Xamarin.Essentials
        /// encrypts it with the platform's key store.
        /// </summary>
        internal static readonly KeyValueFile Secure = new KeyValueFile("secure-storage.json");

        private readonly string _fileName;
        private string _loadedFrom;
        private Dictionary<string, string> _values;

        private KeyValueFile(string fileName)
        {
            _fileName = fileName;
        }

        private Dictionary<string, string> Values(out string path)
        {
            path = System.IO.Path.Combine(DataFolder.Path, _fileName);
            if (_values == null || _loadedFrom != path)
            {
                _values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                _loadedFrom = path;
            }

            return _values;
        }

        public string Get(string key)
        {
            lock (this)
            {
                return Values(out _).TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            lock (this)
            {
                var values = Values(out var path);
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }

                var temp = path + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(values));
                File.Move(temp, path, true);
            }
        }

        public bool Remove(string key)
        {
            var had = Get(key) != null;
            Set(key, null);
            return had;
        }
    }
}
