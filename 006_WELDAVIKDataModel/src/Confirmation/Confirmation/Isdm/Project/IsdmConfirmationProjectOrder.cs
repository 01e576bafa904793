/*
 * Extends the shared confirmation order with project start and end dates, a project leader
 * reference and a list of project order items. The key that links this order to the header is kept
 * on the header, so GetParent names IsdmConfirmationHeader.IsdmConfirmationProjectOrderId with
 * false. Items point back through their own IsdmConfirmationProjectOrderId, as GetChildItems
 * states.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]

    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// The item list is created here, so a fresh order never has a null list. The public setter
        /// can still replace it later.
        /// </summary>
        public IsdmConfirmationProjectOrder() : base()
        {
            IsdmOrderItemsProject = new List<IsdmConfirmationProjectOrderItem>();
        }

        public DateTimeOffset? IsdmProjectEnd { get; set; }

        public GedmLocalReference? IsdmProjectLeader { get; set; }

        public DateTimeOffset? IsdmProjectStart { get; set; }

        /// <summary>
        /// This holds the id of an IsdmConfigurationContact. It is separate from the
        /// IsdmProjectLeader reference and is excluded from export and comparison.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        public string? IsdmProjectLeaderId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new(typeof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId))
            };
        }

        public ICollection<NavigationRule>? GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationHeader.IsdmConfirmationProjectOrderId), false)
            };
        }

        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; }
    }
}
