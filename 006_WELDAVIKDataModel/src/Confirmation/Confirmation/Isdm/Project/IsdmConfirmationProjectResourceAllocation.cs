/*
 * Ties a resource allocation to a project order item and lists for navigation the records that
 * hang below it. GetChildItems returns nine rules. Objects are reached through three different
 * keys, materials through an actual key and a plan key, and costs, checklist items, service code
 * items and attachments through one key each. GetParent points to the project order item, with
 * true as the last argument.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System.Collections.Generic;
using JsonProperties = Newtonsoft.Json;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]

    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// The Relationship attribute pairs this key with IsdmResourceAllocationsProject on the
        /// order item. The navigation property below is JSON-ignored, so this id is the only
        /// serialized link to the parent.
        /// </summary>
        [Relationship("IsdmConfirmationProjectOrderItem", "IsdmResourceAllocationsProject")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IsdmConfirmationProjectOrderItemId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IsdmConfirmationProjectOrderItem? IsdmConfirmationProjectOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // All rules but one name a key on the child type and pass true. The IndmPlanId rule is
            // different: nameof takes the name IndmPlanId visible in this class rather than a
            // member of IndmConfirmationObject, and the rule passes
            // IndmConfirmationResourceAllocation and false.
            return new[]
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
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The rule passes this class as the third argument and true as the fourth. The child
            // rules for attachments and checklist items mirror this by listing this type in their
            // own GetParent.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItemId), typeof(IsdmConfirmationProjectResourceAllocation), true)
            };
        }

    }
}
