/*
 * Models a resource allocation under a project order item, the deepest Isdm project level, with
 * most fields inherited from the base allocation. It keeps its parent item's id, tied by the
 * Relationship attribute to IsdmResourceAllocationsProject, and GetParent climbs through that id.
 * GetChildItems fans out to the records that reference an allocation: objects, costs, checklist
 * items, materials, service code items and attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        [Relationship(nameof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmResourceAllocationsProject))]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfirmationProjectOrderItemId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Objects and materials appear more than once because they can point at an allocation
            // through different keys, such as a material's actual and plan allocation ids. The
            // plan-id rule alone names IndmPlanId on the base allocation type with isCollection
            // false, so the key is read from the allocation and leads to a single object rather
            // than a list.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationObject),nameof(IndmConfirmationObject.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationCost),nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem),nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial),nameof(IndmConfirmationMaterial.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial),nameof(IndmConfirmationMaterial.IndmPlanResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject),nameof(IndmConfirmationObject.IndmResidualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject),nameof(IndmConfirmationResourceAllocation.IndmPlanId),typeof(IndmConfirmationResourceAllocation),isCollection:false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), nameof(IndmConfirmationServiceCodeItem.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmAttachment),nameof(IndmAttachment.IndmConfirmationResourceAllocationId), true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] { new NavigationRule(typeof(IsdmConfirmationProjectOrderItem),nameof(IsdmConfirmationProjectOrderItemId),typeof(IsdmConfirmationProjectResourceAllocation),isCollection:true) };
        }
    }
}
