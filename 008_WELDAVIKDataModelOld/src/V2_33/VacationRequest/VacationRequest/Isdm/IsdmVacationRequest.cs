/*
 * Concrete vacation request that links an employee resource and a vacation type by object and by
 * string key. It declares its place in navigation: no children, and IsdmVacationRequestHeader as
 * parent, reached through that header's IsdmVacationRequestId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        #region Property One-to-One
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }
        #endregion

        #region Foreign Keys

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationTypeId { get; set; }

        #endregion
        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null rather than an empty collection, so callers must check for null before
            // iterating.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
                    new NavigationRule(typeof(IsdmVacationRequestHeader), nameof(IsdmVacationRequestHeader.IsdmVacationRequestId), false)
                };
        }
    }
}
