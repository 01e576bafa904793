/*
 * Describes a project order in an Isdm confirmation, adding project start, end and leader to the
 * inherited order fields. It sits between the header and its items: GetParent climbs to the header
 * through the header's IsdmConfirmationProjectOrderId, and GetChildItems descends to the items by
 * the id that each item holds.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        public DateTimeOffset? IsdmProjectEnd { get; set; }
        public GedmLocalReference IsdmProjectLeader { get; set; }
        public DateTimeOffset? IsdmProjectStart { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IsdmProjectLeaderId { get; set; }

        /// <summary>
        /// Starts as an empty list so items can be added without a null check.
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } = new List<IsdmConfirmationProjectOrderItem>();
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem),nameof(IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId), true)
            };
        }
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] { new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationHeader.IsdmConfirmationProjectOrderId), false) };
        }
    }
}
