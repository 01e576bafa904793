/*
 * Concrete vacation request that adds an employee reference and a vacation type reference, each
 * held both as an object and as a string id that is left out of comparison and export. It reports
 * no child types. Its one parent rule points to IsdmVacationRequestHeader through the header's
 * IsdmVacationRequestId property, so the key sits on the header, not on this type.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm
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
        [CompareIgnore, ExportIgnore]
        public string IsdmEmployeeId { get; set; }
        [CompareIgnore, ExportIgnore]
        public string IsdmVacationTypeId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmVacationRequestHeader), nameof(IsdmVacationRequestHeader.IsdmVacationRequestId), false)
            };
        }
    }
}
