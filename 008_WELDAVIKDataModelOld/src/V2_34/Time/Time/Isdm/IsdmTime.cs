/*
 * Concrete time record tied to an employee resource and a pause reason from configuration. Each
 * link pairs a navigation object, marked DoNotInsert and DoNotRemove, with a string id that is
 * left out of comparison and export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Time.Time.Indm;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Time.Time.Isdm
{
    [Employee("IsdmEmployee")]
	[Schema("Time")]
	[CreateUpdate]
    public class IsdmTime : IndmTime
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmPauseReasonId { get; set; }
    }
}
