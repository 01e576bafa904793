/*
 * Concrete vacation request linked to an employee and a vacation type. It can navigate only upward
 * to its header.
 */
namespace WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Isdm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;
    using WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Indm;
    using System.Collections.Generic;

    [SchemaAttribute(ModuleEnum.VacationRequest)]
    [CreateUpdate]
    [Employee(nameof(IsdmEmployee))]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmVacationTypeId { get; set; }
        /// <summary>
        /// Returns null rather than an empty collection, so callers must check for null before
        /// enumerating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => null;
        /// <summary>
        /// Builds a new one-element array on each call, naming IsdmVacationRequestHeader and its
        /// IsdmVacationRequestId. Because the collection is an array, calling Add on it throws
        /// NotSupportedException.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new NavigationRule[]{
            new NavigationRule(typeof(IsdmVacationRequestHeader), nameof(IsdmVacationRequestHeader.IsdmVacationRequestId), false)
        };
    }
}
