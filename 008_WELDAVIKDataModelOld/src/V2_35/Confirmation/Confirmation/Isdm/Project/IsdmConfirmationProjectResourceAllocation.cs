using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Распределение ресурсов по проекту.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// Строка Отчета о выполненных работах по проекту.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmResourceAllocationsProject))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmConfirmationProjectOrderItemId { get; set; }

        /// <summary>
        /// Строка Отчета о выполненных работах по проекту.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmPlanResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmResidualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmPlanId), typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), nameof(IndmConfirmationServiceCodeItem.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationResourceAllocationId), true)
            };

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
            => new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItemId), typeof(IsdmConfirmationProjectResourceAllocation), true),
            };
    }
}
