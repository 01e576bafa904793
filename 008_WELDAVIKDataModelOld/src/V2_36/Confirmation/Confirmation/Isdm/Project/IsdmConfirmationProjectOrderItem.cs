/*
 * Models one task line of a project order inside a confirmation. It extends the shared order-item
 * base with task start and end times and a list of resource allocations. The link upward is a
 * string id plus a back-reference object that JSON, navigation, comparison and export all skip, so
 * only the id carries the link outward. Its navigation rules list allocations and attachments as
 * children and the project order as parent, which matches the Relationship attribute on the id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
		/// <summary>
		/// On import, a conflict on this collection is resolved with the Update strategy. The list
		/// starts empty, so adding items never hits null.
		/// </summary>
		[ImportConflictResolution(ConflictResolutionType.Update)]
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();

        public IsdmConfirmationProjectOrderItem()
        {
            // Both task dates start as the minimum DateTimeOffset rather than null, so HasValue is
            // already true on a new item before any real date is set.
            IsdmTaskEnd = default(DateTimeOffset);
            IsdmTaskStart = default(DateTimeOffset);
        }

        /// <summary>
        /// Predvidoma kontrolni datum za  zakljucek izvajanja naloga
        /// ¦CA - TASK_END
        /// Item/template: IsdmConfirmationProject/IsdmOrderItemsProject
        /// Obvezna vrednost
        /// </summary>
        public DateTimeOffset? IsdmTaskEnd { get; set; }

        /// <summary> 
        /// Predvidoma kontrolni datum za zacetek izvajanja naloga
        /// ¦CA - TASK_START
        /// Item/template: IsdmConfirmationProject/IsdmOrderItemsProject
        /// Obvezna vrednost
        /// </summary>
        public DateTimeOffset? IsdmTaskStart { get; set; }

        /// <summary>
        /// Item/template:IsdmConfirmationProject/IsdmOrderItemsProject
        /// </summary>
        [Relationship("IsdmConfirmationProjectOrder", "IsdmOrderItemsProject")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationProject/IsdmOrderItemsProject
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// Attachments are found through IndmConfirmationOrderItemId, a key name from the base
        /// order-item model, not through a project-specific id.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IsdmConfirmationProjectOrderItemId", true),
				//IndmAttachment
				new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };
        }
        /// <summary>
        /// Unlike the header's child rules, this rule names the id stored on the item itself and
        /// passes the item's own type.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationProjectOrderItem), true),
            };
        }
    }
}
