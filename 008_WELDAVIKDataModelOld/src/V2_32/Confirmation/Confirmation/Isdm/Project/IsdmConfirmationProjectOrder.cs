/*
 * Describes a project order that adds start and end dates and a project leader to the base
 * confirmation order. It also owns a list of project order items, which GetChildItems reaches
 * through their IsdmConfirmationProjectOrderId. GetParent ties the order back to the header
 * through the id of the same name on the header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project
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
        public String IsdmProjectLeaderId { get; set; }


        /// <summary>
        /// Starts as an empty list; each item links back through its
        /// IsdmConfirmationProjectOrderId.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; }
            = new List<IsdmConfirmationProjectOrderItem>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderId", true),
            };
        }

        /// <summary>
        /// Uses the same property name as the header's child rule, so the two rules resolve the
        /// same link from opposite ends.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationProjectOrderId", false)
            };
        }
    }
}
