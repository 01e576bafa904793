/*
 * Time-schema header that points to one IsdmTime twice: by a string id excluded from comparison
 * and export, and by the object itself.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_34.Time.Time.Isdm
{
    [Schema("Time")]
	[CreateUpdate]
	[Header]
	public class IsdmTimeHeader : IndmTimeHeader
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmTimeId { get; set; }

        public IsdmTime IsdmTime { get; set; }
    }
}
