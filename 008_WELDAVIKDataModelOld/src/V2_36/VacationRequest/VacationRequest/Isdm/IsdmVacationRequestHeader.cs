/*
 * Concrete vacation-request header that owns one IsdmVacationRequest through its id. It exposes
 * the downward navigation rule, has no parent, and always allows export.
 */
namespace WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Isdm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Indm;
    using System.Collections.Generic;

    [SchemaAttribute(ModuleEnum.VacationRequest)]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmVacationRequestId { get; set; }

        public IsdmVacationRequest IsdmVacationRequest { get; set; }
        /// <summary>
        /// Returns a fresh, mutable List on each call, holding one rule that points at
        /// IsdmVacationRequest through this header's id property.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => new List<NavigationRule>{
            new NavigationRule(typeof(IsdmVacationRequest), nameof(this.IsdmVacationRequestId), typeof(IsdmVacationRequestHeader), false)
        };
        public ICollection<NavigationRule> GetParent() => null;
        public bool CanExport() => true;
    }
}
