// Stand-in for the phone's private storage: the one place that names the data folder of this
// device (preferences, secure storage, app files, cache, crash logs). The environment variable
// CALLAREL_DATA_DIR names it; by default it is ~/.callarel.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class DataFolder
    {
        public const string Variable = "CALLAREL_DATA_DIR";

        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(Variable);
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".callarel");
                }

                Directory.CreateDirectory(path);
                return System.IO.Path.GetFullPath(path);
            }
        }

        /// <summary>
        /// A sub folder of the data folder, created when missing.
        /// </summary>
        public static string Get(params string[] parts)
        {
            var path = System.IO.Path.Combine(Path, System.IO.Path.Combine(parts));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
