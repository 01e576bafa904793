/*
 * Resource URIs are resolved once at type initialisation, while the default thumbnail source is
 * rebuilt on every read.
 */
using System;

using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    public static class Images
    {
        public static Uri PlainSketchImg = ResourceLoader.GetResourceUri("PlainSketch.png");

        public static Uri UserThumbnailDefault = ResourceLoader.GetResourceUri("default_person.png");

        public static ImageSource UserThumbnailDefaultSource => ImageSource.FromUri(UserThumbnailDefault);
    }
}
