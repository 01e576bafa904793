/*
 * Project branch of a confirmation. It is an order with project dates and a project leader, it
 * holds its order items in IsdmOrderItemsProject, and it links up to IsdmConfirmationHeader
 * through the IsdmConfirmationProjectOrderId field that the header stores.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Project order confirmation
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// No constructor assigns this, so a new order has no end date (null). Order items, by
        /// contrast, start their task dates at DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset? IsdmProjectEnd { get; set; }

        /// <summary>
        /// Project leader.
        /// </summary>
        public GedmLocalReference IsdmProjectLeader { get; set; }

        public DateTimeOffset? IsdmProjectStart { get; set; }

        /// <summary>
        /// Project leader id.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProjectLeaderId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Items are found by their IsdmConfirmationProjectOrderId, the Id field declared on
            // IsdmConfirmationProjectOrderItem.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderId", true) //childs of project
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The key is the header's own IsdmConfirmationProjectOrderId field, and the rule
            // passes false like the header's child rule for the same link.
            return new[]{new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationProjectOrderId", false) //referencing header exactly
            };
        }

        /// <summary>
        /// Inverse end named by the Relationship attribute on
        /// IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId. This collection is
        /// serialized, while the item's back-reference is JsonIgnore, so JSON nests items under the
        /// order and does not loop back.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } = new List<IsdmConfirmationProjectOrderItem>();
    }
}
