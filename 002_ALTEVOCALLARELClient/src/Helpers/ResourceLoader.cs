using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// Reads files embedded in an assembly, found by their file name (the end of the resource name).
    /// </summary>
    public static class ResourceLoader
    {
        public static Assembly CurrentAssembly => typeof(ResourceLoader).Assembly;

        public static Stream GetEmbeddedResourceStream(Assembly assembly, string resourceFileName)
            => assembly.GetManifestResourceStream(_GetResourceName(assembly, resourceFileName));

        public static string GetEmbeddedResourceString(Assembly assembly, string resourceFileName)
        {
            using (var reader = new StreamReader(GetEmbeddedResourceStream(assembly, resourceFileName)))
            {
                return reader.ReadToEnd();
            }
        }

        public static byte[] GetEmbeddedResourceBytes(Assembly assembly, string resourceFileName)
        {
            using (var stream = GetEmbeddedResourceStream(assembly, resourceFileName))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// A "resource://" URI of a file embedded in this assembly, as embedded image sources take it.
        /// </summary>
        public static Uri GetResourceUri(string resourceFileName) => new Uri($"resource://{_GetResourceName(CurrentAssembly, resourceFileName)}");

        private static string _GetResourceName(Assembly assembly, string resourceFileName)
            => assembly.GetManifestResourceNames().FirstOrDefault(name => name == resourceFileName || name.EndsWith("." + resourceFileName, StringComparison.Ordinal))
               ?? throw new FileNotFoundException($"Embedded resource {resourceFileName} not found in {assembly.GetName().Name}.");
    }
}
