/*
 * Day portions for a vacation request, with Description keys: Allday 0, Morning 1, Afternoon 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_33.Enums.VacationRequest
{
    public enum IndmDurationType
    {
        [Description("IndmDurationType_Allday")]
        Allday,
        [Description("IndmDurationType_Morning")]
        Morning,
        [Description("IndmDurationType_Afternoon")]
        Afternoon
    }
}
