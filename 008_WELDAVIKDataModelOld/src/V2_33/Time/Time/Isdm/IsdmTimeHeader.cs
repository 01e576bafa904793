/*
 * Concrete Time header that points at one IsdmTime, both by the string key IsdmTimeId and by the
 * IsdmTime navigation property.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_33.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader
    {
        #region Foreign Keys
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmTimeId { get; set; }
        #endregion

        #region Relations
        public IsdmTime IsdmTime { get; set; }
        #endregion
    }
}
