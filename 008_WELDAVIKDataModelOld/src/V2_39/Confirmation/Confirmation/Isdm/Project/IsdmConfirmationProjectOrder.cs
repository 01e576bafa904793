/*
 * Defines a project order, which adds project start and end dates and a project leader to
 * IndmConfirmationOrder. It sits under IsdmConfirmationHeader and owns its project order items.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        
        /// <summary>
        /// Left null by default; the class sets no start or end date on construction.
        /// </summary>
        public DateTimeOffset? IsdmProjectEnd { get; set; }
        public GedmLocalReference IsdmProjectLeader { get; set; }
        public DateTimeOffset? IsdmProjectStart { get; set; }
        /// <summary>
        /// The leader appears twice: IsdmProjectLeader is the reference that is compared and
        /// exported, while this key references IsdmConfigurationContact and is excluded from both.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IsdmProjectLeaderId { get; set; }
       

        public ICollection<NavigationRule> GetChildItems()
        {
            List<NavigationRule> nav = new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderId", true),
            };

            return nav;
        }

        /// <summary>
        /// Joins to the header on "IsdmConfirmationProjectOrderId", a property of the header, not
        /// of this order. The rule passes false, whereas the child rule passes true.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationProjectOrderId", false),
            };
        }
        /// <summary>
        /// This is the inverse collection named by the Relationship attribute on
        /// IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } = new List<IsdmConfirmationProjectOrderItem>();
    }
}
