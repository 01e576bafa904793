/*
 * Models a resource allocation under a service order item, the bottom Isdm service level, and
 * matches the project allocation except for its parent. It holds the item's id, linked by the
 * Relationship attribute to IsdmResourceAllocationsService, and GetParent returns one rule that
 * climbs through that id. GetChildItems lists the record kinds that reference an allocation, from
 * objects and costs to checklist items, materials, service code items and attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        [Relationship(nameof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmResourceAllocationsService))]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfirmationServiceOrderItemId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonIgnore]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Objects and materials repeat because each is keyed to an allocation by more than one
            // id, whether actual, plan or residual. The plan-id rule alone names the base
            // allocation type with isCollection false, so IndmPlanId is read from the allocation
            // and leads to a single object.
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
            return new NavigationRule[] { new NavigationRule(typeof(IsdmConfirmationServiceOrderItem),nameof(IsdmConfirmationServiceOrderItemId),typeof(IsdmConfirmationServiceResourceAllocation),isCollection:true) };
        }
    }
}
