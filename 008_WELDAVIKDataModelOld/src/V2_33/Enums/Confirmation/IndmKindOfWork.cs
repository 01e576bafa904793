/*
 * Four kinds of work, each with a Description key. Values follow declaration order, so Worktime is
 * 0 and Arrival is 3.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation
{
    public enum IndmKindOfWork
    {
        [Description("IndmKindOfWork_Worktime")]
        Worktime,
        [Description("IndmKindOfWork_Departure")]
        Departure,
        [Description("IndmKindOfWork_Break")]
        Break,
        [Description("IndmKindOfWork_Arrival")]
        Arrival
    }
}
