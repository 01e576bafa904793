/*
 * Service order item in a confirmation tree, mirroring the project order item. It belongs to one
 * service order through IsdmConfirmationServiceOrderId, owns service resource allocations, and can
 * carry attachments directly. Unlike the project version, it sets no task dates and puts no
 * conflict-resolution attribute on its allocation collection.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service
{
    /// <summary>
    /// Service order item confirmation
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Service order confirmation id.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// Back-reference to the owning service order, kept out of JSON so that serialization runs
        /// only from the order down to its items.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Service resource allocation
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments use IndmConfirmationOrderItemId, the same key as project order items,
            // because both derive from IndmConfirmationOrderItem and IndmAttachment stores a
            // single order item Id for either subtype.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true), //service resources
                new NavigationRule (typeof (IndmAttachment), "IndmConfirmationOrderItemId", true), //attachments
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // A single parent, the service order, keyed by this class's own Id field and passing
            // the child type and true like the project item rule.
            return new[]{new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationServiceOrderItem), true) //service order
            };
        }
    }
}
