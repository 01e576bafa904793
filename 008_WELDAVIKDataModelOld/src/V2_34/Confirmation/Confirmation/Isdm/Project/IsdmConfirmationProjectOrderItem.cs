/*
 * Project order item in a confirmation tree: it sits between its project order and its project
 * resource allocations, and attachments can hang directly off it. Its parent link is the
 * IsdmConfirmationProjectOrderId field, which is paired with a JsonIgnore navigation object.
 * Allocations are held in a serialized collection that carries an Update conflict-resolution
 * attribute, which the service counterpart lacks. The constructor gives both task dates a non-null
 * minimum value.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Project order item confirmation
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Order item end date.
        /// </summary>
        public DateTimeOffset? IsdmTaskEnd { get; set; }

        /// <summary>
        /// Order item start date.
        /// </summary>
        public DateTimeOffset? IsdmTaskStart { get; set; }

        /// <summary>
        /// Project order confirmation id.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrder.IsdmOrderItemsProject))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }

        /// <summary>
        /// Back-reference to the owning order, kept out of JSON so that serialization runs only
        /// from the order down to its items.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// Project resource allocation
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();

        public ICollection<NavigationRule> GetChildItems()
        {
            // Allocations are found by IsdmConfirmationProjectOrderItemId and attachments by
            // IndmConfirmationOrderItemId. These are the Id fields those classes declare and use
            // in their own GetParent rules.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IsdmConfirmationProjectOrderItemId", true), //back reference exactly
                new NavigationRule (typeof (IndmAttachment), "IndmConfirmationOrderItemId", true), //attachments
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Unlike the order's link to the header, this rule also passes the child type and
            // true.
            return new[]{new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationProjectOrderItem), true) //project order
            };
        }

        public IsdmConfirmationProjectOrderItem()
        {
            // default(DateTimeOffset) is DateTimeOffset.MinValue with zero offset. A new item
            // therefore has HasValue true with that minimum date instead of null, so code that
            // checks for a missing date must also test for this value.
            this.IsdmTaskEnd = default(DateTimeOffset);
            this.IsdmTaskStart = default(DateTimeOffset);
        }
    }
}
