/*
 * Usage kinds numbered 0 to 2, each tagged with the name of its resource string through nameof.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    public enum IndmUsageType
    {
        [Description(nameof(Resources.Strings.IndmUsageType_External))]
        External = 0,

        [Description(nameof(Resources.Strings.IndmUsageType_Internal))]
        Internal = 1,

        [Description(nameof(Resources.Strings.IndmUsageType_Personal))]
        Personal = 2,
    }
}
