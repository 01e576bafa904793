/*
 * Day portions for a vacation request, numbered 0 to 2, each Description naming a resource string
 * member.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.VacationRequest
{
    public enum IndmDurationType
    {
        [Description(nameof(Resources.Strings.IndmDurationType_Allday))]
        Allday = 0,

        [Description(nameof(Resources.Strings.IndmDurationType_Morning))]
        Morning = 1,

        [Description(nameof(Resources.Strings.IndmDurationType_Afternoon))]
        Afternoon = 2,
    }
}
