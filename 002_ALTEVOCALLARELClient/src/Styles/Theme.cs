/*
 * App themes; each Description holds a resource key for the theme's display name.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public enum Theme
    {
        [Description("Theme_SystemDefault")]
        SystemDefault,
        [Description("Theme_Light")]
        Light,
        [Description("Theme_Dark")]
        Dark
    }
}
