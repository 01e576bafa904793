/*
 * Concrete header for time records, linking to one IsdmTime both by the IsdmTimeId string and by
 * object reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_35.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader
    {
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmTimeId { get; set; }

        public IsdmTime IsdmTime { get; set; }
    }
}
