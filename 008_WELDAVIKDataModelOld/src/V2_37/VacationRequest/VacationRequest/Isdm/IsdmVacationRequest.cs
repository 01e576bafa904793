/*
 * Concrete V2_37 vacation request that adds employee and vacation type references to the
 * IndmVacationRequest fields, each held as an object plus a string id. It declares no children and
 * one non-collection parent, IsdmVacationRequestHeader, linked by that header's
 * IsdmVacationRequestId. The header's CanExport reads this object's IndmRequestState.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema(nameof(V2_37.VacationRequest))]
    [CreateUpdate]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        #region Navigation links
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        /// <summary>
        /// Each reference appears twice: the object carries DoNotRemove and DoNotInsert, and the
        /// matching id carries ExportIgnore and CompareIgnore.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmEmployeeId { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IsdmVacationTypeId { get; set; }
        #endregion

        #region Helper methods
        /// <summary>
        /// Null, not an empty list, signals that there are no children.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// This mirrors IsdmVacationRequestHeader.GetChildItems. Both name the header's
        /// IsdmVacationRequestId, with isCollection false.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                    navigationType: typeof(IsdmVacationRequestHeader),
                    navigationPropertyName: nameof(IsdmVacationRequestHeader.IsdmVacationRequestId),
                    isCollection: false)
            };
        }
        #endregion

    }
}
