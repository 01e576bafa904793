/*
 * Concrete vacation request linked to an employee resource and a vacation type from the
 * Configuration model, each held as a navigation object plus a string id. Through INavigationRules
 * it reports no children and one parent: the IsdmVacationRequestHeader reached through the
 * header's IsdmVacationRequestId. This mirrors the child rule that the header declares.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        #region Navigation Properties
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }
        #endregion

        #region Relationships
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationTypeId { get; set; }
        #endregion

        #region INavigationRules Impl.
        public ICollection<NavigationRule> GetChildItems()
        {
            // Null here stands for no child rules, so any code that iterates the result has to
            // check for null first.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmVacationRequestHeader), "IsdmVacationRequestId", false)
            };
        }
        #endregion
    }
}
