/*
 * Concrete header for a time entry, marked as a Header type, pointing at one IsdmTime both as an
 * object and by IsdmTimeId, with the id excluded from comparison and export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_31.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader
    {
        #region Navigation Properties
        public IsdmTime IsdmTime { get; set; }
        #endregion

        #region Relationships
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmTimeId { get; set; }
        #endregion
    }
}
