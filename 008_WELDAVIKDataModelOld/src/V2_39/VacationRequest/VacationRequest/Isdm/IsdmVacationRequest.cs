/*
 * Concrete vacation request that names an employee resource and a vacation type, each as an object
 * plus a string Id. Its navigation has the same shape as IsdmTime's: no children, and one parent
 * rule to IsdmVacationRequestHeader through the header's IsdmVacationRequestId. The Employee
 * attribute is given the name of the IsdmEmployee property.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.VacationRequest.VacationRequest.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema("VacationRequest")]
    [CreateUpdate]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }

        #region Navigation Rules

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationTypeId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null rather than an empty collection.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Builds a new array on each call; the flag is false, as in the matching child rule on
            // the header.
            return new[]
            {
                new NavigationRule(typeof(IsdmVacationRequestHeader), nameof(IsdmVacationRequestHeader.IsdmVacationRequestId), false),
            };
        }

        #endregion Navigation Rules
    }
}
