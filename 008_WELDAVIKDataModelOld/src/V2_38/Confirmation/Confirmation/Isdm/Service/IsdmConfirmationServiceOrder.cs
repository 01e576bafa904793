/*
 * Models the service branch of a confirmation, mirroring the project branch: a service order holds
 * order items, and each item holds resource allocations. Each child stores its parent's id as a
 * string beside a back-reference that Json.NET skips. GetChildItems names the level below by its
 * key property, and GetParent names the level above, with the order pointing to the header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service
{
    [CreateUpdate]
    [Schema("Confirmation")]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        public IsdmConfirmationServiceOrder()
        {
            // Sets the nullable flag to false, so a new order reports a planned task instead of
            // null.
            this.IsdmIsUnplannedTask = false;
        }

        /// <summary>
        /// Empty on construction, so items can be added to a new order without a null check.
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } =
            new List<IsdmConfirmationServiceOrderItem>();

        public bool? IsdmIsUnplannedTask { get; set; }
        public GedmLocalReference IsdmServiceSystem { get; set; }

        /// <summary>
        /// String id paired with IsdmServiceSystem; the Reference attribute ties it to the
        /// configuration system type.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationSystem))]
        public string IsdmServiceSystemId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // The key is the property on IsdmConfirmationServiceOrderItem that holds this order's
            // id.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderId", true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Keys on the header's own IsdmConfirmationServiceOrderId, since the header stores the
            // link to this order.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationServiceOrderId", false)
            };
        }
    }

    [CreateUpdate]
    [Schema("Confirmation")]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Holds the owning order's id; the Relationship arguments match the parent class name and
        /// its IsdmOrderItemsService collection.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IsdmConfirmationServiceOrder", "IsdmOrderItemsService")]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// Back-reference skipped by Json.NET, so serializing an order does not loop from its items
        /// back to it.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments use IndmConfirmationOrderItemId, a key this class does not declare
            // itself, as the project order item does.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationServiceOrderItem), true)
            };
        }
            /// <summary>
            /// Declared after the methods but set up the same way as the project item's list, empty
            /// on construction.
            /// </summary>
            public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

    }

    [CreateUpdate]
    [Schema("Confirmation")]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IsdmConfirmationServiceOrderItem", "IsdmResourceAllocationsService")]
        public string IsdmConfirmationServiceOrderItemId { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Same nine rules as the project allocation: three object links, two material links,
            // and the plan-id rule, which alone passes the base allocation type and false.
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
            // Points up to the owning service order item through the key stored on this
            // allocation.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderItemId", typeof(IsdmConfirmationServiceResourceAllocation), true)
            };
        }
    }
}
