/*
 * Maps icon names to embedded SVG resource URIs and builds the color substitution that tints those
 * SVGs with the theme's icon color.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    public static class Icons
    {
        public const string FileTypeVideoSvg = "resource://ALTEVO.CALLAREL.Client.Resources.Svg.ic_filetype_video.svg";

        public const string ScanQr = "resource://ALTEVO.CALLAREL.Client.Resources.Svg.ic_scan_qr.svg";

        public const string Confirm = "resource://ALTEVO.CALLAREL.Client.Resources.Svg.ic_confirm.svg";

        public const string SteeringWheel = "resource://ALTEVO.CALLAREL.Client.Resources.Svg.ic_steering_wheel.svg";

        public const string Warning = "resource://ALTEVO.CALLAREL.Client.Resources.Svg.ic_warning.svg";

        /// <summary>
        /// The map is built fresh on each read from Application.Current, so it needs a running
        /// application and picks up the latest theme. It swaps the SVG placeholder "#FILLCOLOR" for
        /// a hex color.
        /// </summary>
        public static Dictionary<string, string> ReplaceDynamicSvgMap
        {
            get
            {
                var colorHex = "#607D8B";

                // Without an IconFontColor resource the grey default stays. A non-Color entry
                // makes the cast throw.
                if (Application.Current.Resources.TryGetValue("IconFontColor", out var rawColor))
                {
                    colorHex = ((Color)rawColor).ToHex();
                }

                Dictionary<string, string> fillColor = new Dictionary<string, string>()
                {
                    { "#FILLCOLOR", colorHex },
                };

                return fillColor;
            }
        }
    }
}
