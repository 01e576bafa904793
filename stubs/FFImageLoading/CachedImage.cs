// Stand-in for FFImageLoading.Forms: CachedImage is a plain Xamarin.Forms image with an error
// placeholder and its list of transformations; EmbeddedResourceImageSource reads an image that an
// assembly embeds, named by a resource:// URI ("resource://Name.png?assembly=AssemblyName").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// A plain Image that stores ErrorPlaceholder and Transformations but never uses them, unlike
    /// FFImageLoading's CachedImage, which caches images, shows the placeholder on failure and
    /// applies transformations.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }

    public class EmbeddedResourceImageSource : StreamImageSource
    {
        public EmbeddedResourceImageSource(Uri uri)
        {
            Uri = uri;
            Stream = token => System.Threading.Tasks.Task.FromResult(Open(uri));
        }

        public Uri Uri { get; }

        private static Stream Open(Uri uri)
        {
            var text = uri.OriginalString;
            var resource = text.Substring(text.IndexOf("://", StringComparison.Ordinal) + 3).Split('?')[0].Trim('/').Replace('/', '.');
            var assemblyName = HttpUtility.ParseQueryString(uri.Query)["assembly"];
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && (assemblyName == null || a.GetName().Name == assemblyName)))
            {
                var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.Equals(resource, StringComparison.OrdinalIgnoreCase)
                    || n.EndsWith("." + resource, StringComparison.OrdinalIgnoreCase));
                if (name != null)
                {
                    return assembly.GetManifestResourceStream(name);
                }
            }

            return null;
        }
    }
}
