/*
 * Adds project start, end and leader to the shared order base type. The order sits between an
 * IsdmConfirmationHeader, which holds this order's key, and a list of
 * IsdmConfirmationProjectOrderItem children, each of which holds the key back to the order. The
 * two navigation methods describe those links in both directions.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        public DateTimeOffset? IsdmProjectEnd { get; set; }
        public GedmLocalReference IsdmProjectLeader { get; set; }
        public DateTimeOffset? IsdmProjectStart { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProjectLeaderId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Items are found by their own IsdmConfirmationProjectOrderId. An order may have many
            // of them.
            return new List<NavigationRule>{
            new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectOrderItem),
                navigationPropertyName: nameof(IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId),
                isCollection: true)};
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Without navigationPropertyType, the named key is read on the header itself.
            // isCollection false matches the header holding a single project order key.
            return new[]
            {
            new NavigationRule(
                navigationType: typeof(IsdmConfirmationHeader),
                navigationPropertyName: nameof(IsdmConfirmationHeader.IsdmConfirmationProjectOrderId),
                isCollection: false)
            };
        }

        /// <summary>
        /// The item class's Relationship attribute names this collection. It is an empty list on a
        /// new order rather than null.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } = new List<IsdmConfirmationProjectOrderItem>();

    }
}
