/*
 * Concrete vacation request that adds an employee resource and a vacation type, each held as an
 * object and as a string id. It has no child rules, so GetChildItems returns null. GetParent
 * returns one rule pointing at IsdmVacationRequestHeader through that header's
 * IsdmVacationRequestId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Isdm
{
    /// <summary>
    /// The Employee attribute names IsdmEmployee through nameof, so a rename keeps it in step.
    /// </summary>
    [Employee(nameof(IsdmEmployee))]
    [CreateUpdate]
    [Schema("VacationRequest")]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationTypeId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmVacationRequestHeader), nameof(IsdmVacationRequestHeader.IsdmVacationRequestId))
            };
        }
    }
}
