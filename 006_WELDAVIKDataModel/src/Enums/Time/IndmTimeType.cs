/*
 * Time entry kinds numbered 0 to 2, with Descriptions naming resource string members via nameof.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.Time
{
    public enum IndmTimeType
    {
        [Description(nameof(Resources.Strings.IndmTimeType_CheckIn))]
        CheckIn = 0,

        [Description(nameof(Resources.Strings.IndmTimeType_CheckOut))]
        CheckOut = 1,

        [Description(nameof(Resources.Strings.IndmTimeType_PauseIndication))]
        PauseIndication = 2,
    }
}
