/*
 * Resolves an icon font family name for a platform. GetPlatformFontFamily picks the Material or
 * Awesome OnPlatform<string> resource, and GetIconFontFamily takes the entry in it whose first
 * platform name matches "UWP", "Android" or "iOS".
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public static class IconHelper
    {
        /// <summary>
        /// These are read once, when the class is first used, so the "FontMaterial" and
        /// "FontAwesome" resources must already be loaded; a missing key leaves the field null.
        /// </summary>
        private static OnPlatform<string> _fontMaterialFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontMaterial");
        private static OnPlatform<string> _fontAwesomeFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontAwesome");

        public static string GetIconFontFamily(string devicePlatform, FontFamily fontFamily)
        {
            switch (devicePlatform)
            {
                case "UWP":
                    // Returns null when no entry matches or its value is not a string; any other
                    // platform name throws.
                    return GetPlatformFontFamily(fontFamily).Platforms.FirstOrDefault(p => p.Platform[0] == "UWP")?.Value as string;
                case "Android":
                    return GetPlatformFontFamily(fontFamily).Platforms.FirstOrDefault(p => p.Platform[0] == "Android")?.Value as string;
                case "iOS":
                    return GetPlatformFontFamily(fontFamily).Platforms.FirstOrDefault(p => p.Platform[0] == "iOS")?.Value as string;
                default:
                    throw new NotSupportedException($"Icon font not specified for platform {devicePlatform}");
            }
        }

        public static OnPlatform<string> GetPlatformFontFamily(FontFamily fontFamily)
        {
            switch (fontFamily)
            {
                case FontFamily.Material:
                    return _fontMaterialFamily;
                case FontFamily.Awesome:
                    return _fontAwesomeFamily;
                default:
                    throw new NotSupportedException($"Font family {fontFamily} is not supported");
            }
        }

    }
}
