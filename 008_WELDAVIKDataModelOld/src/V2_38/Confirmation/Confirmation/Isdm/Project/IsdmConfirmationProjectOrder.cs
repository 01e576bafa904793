/*
 * Models the project branch of a confirmation in three levels: a project order holds order items,
 * and each item holds resource allocations. Each child stores its parent's id as a string beside a
 * back-reference that Json.NET skips, while the parent keeps a list of its children. GetChildItems
 * names the level below by the key property on that level, and GetParent names the level above,
 * with the order pointing to the header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project
{
    [CreateUpdate]
    [Schema("Confirmation")]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        public IsdmConfirmationProjectOrder()
        {
        }

        /// <summary>
        /// Starts as an empty list so items can be added to a new order without a null check; the
        /// setter can still replace it.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } =
            new List<IsdmConfirmationProjectOrderItem>();

        public System.DateTimeOffset? IsdmProjectEnd { get; set; }
        public GedmLocalReference IsdmProjectLeader { get; set; }

        public System.DateTimeOffset? IsdmProjectStart { get; set; }

        /// <summary>
        /// String id paired with IsdmProjectLeader; the Reference attribute ties it to the
        /// configuration contact type.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IsdmProjectLeaderId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // The key is the property on IsdmConfirmationProjectOrderItem that holds this order's
            // id.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderId", true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Keys on the header's own IsdmConfirmationProjectOrderId, since the header, not this
            // order, stores the link between them.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationProjectOrderId", false)
            };
        }
    }

    [CreateUpdate]
    [Schema("Confirmation")]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        public IsdmConfirmationProjectOrderItem()
        {
            // Both dates start as the default DateTimeOffset value rather than null, so a new item
            // has a value until null is assigned.
            this.IsdmTaskEnd = default(System.DateTimeOffset);
            this.IsdmTaskStart = default(System.DateTimeOffset);
        }
            public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();
        public System.DateTimeOffset? IsdmTaskEnd { get; set; }
        public System.DateTimeOffset? IsdmTaskStart { get; set; }


        /// <summary>
        /// Holds the owning order's id; the Relationship arguments match the parent class name and
        /// its IsdmOrderItemsProject collection.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IsdmConfirmationProjectOrder", "IsdmOrderItemsProject")]
        public string IsdmConfirmationProjectOrderId { get; set; }

        /// <summary>
        /// Back-reference to the owning order, skipped by Json.NET so that serializing an order
        /// does not loop from its items back to itself.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IsdmConfirmationProjectOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Unlike the order's parent rule, this one keys on the item's own property and passes
            // the item type and true.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationProjectOrderItem), true)
            };
        }
    }

    [CreateUpdate]
    [Schema("Confirmation")]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IsdmConfirmationProjectOrderItem", "IsdmResourceAllocationsProject")]
        public string IsdmConfirmationProjectOrderItemId { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // IndmConfirmationObject appears three times, for the actual, residual and plan links,
            // and IndmConfirmationMaterial twice, for actual and plan; only the plan-id rule
            // passes the base resource allocation type and false.
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), "IndmActualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmActualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmActualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmPlanResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationObject), "IndmResidualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationObject), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), "IndmConfirmationResourceAllocationId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationResourceAllocationId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Points up to the owning order item through the key stored on this allocation.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem),"IsdmConfirmationProjectOrderItemId",typeof(IsdmConfirmationProjectResourceAllocation), true)
            };
        }
    }
}
