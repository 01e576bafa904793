/*
 * Extends IndmConfirmationOrder with a project start, a project end and a project leader, and owns
 * its order items through IsdmOrderItemsProject. Its parent rule names the header's
 * IsdmConfirmationProjectOrderId, because that link key is stored on the header, not on the order.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference
    {
        public DateTimeOffset? IsdmProjectEnd { get; set; }
        /// <summary>
        /// The leader is kept both as this local reference object and as the IsdmProjectLeaderId
        /// string below, which is excluded from compare and export.
        /// </summary>
        public GedmLocalReference IsdmProjectLeader { get; set; }
        public DateTimeOffset? IsdmProjectStart { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProjectLeaderId { get; set; }
        /// <summary>
        /// Items point back through their IsdmConfirmationProjectOrderId, whose Relationship on the
        /// item pairs it with IsdmOrderItemsProject.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId), true)
            };
        }
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
               new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationHeader.IsdmConfirmationProjectOrderId), false)
            };
        }

        /// <summary>
        /// Starts as an empty list, so a new order has no null item collection.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } = new List<IsdmConfirmationProjectOrderItem>();
    }
}
