using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Project order, with project start, end and leader. It is reached from the header through
    /// IsdmConfirmationProjectOrderId.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Item/template:IsdmConfirmationProject/IsdmOrderItemsProject
        /// </summary>
        public ICollection<IsdmConfirmationProjectOrderItem > IsdmOrderItemsProject { get; set; } = new List<IsdmConfirmationProjectOrderItem>();

		/// <summary>
		/// Obvezna vrednost
		/// Predvidoma kontrolni datum za  zakljucek izvajanja
		/// ¦CA - PROJECT_END
		/// </summary>
		public DateTimeOffset? IsdmProjectEnd{ get; set; }

		/// <summary>
		/// Obvezna vrednost
		/// ¦CA - PROJECT_LEADER
		/// </summary>
		public GedmLocalReference IsdmProjectLeader { get; set; }

		/// <summary>
		/// Obvezna vrednost
		/// Predvidoma kontrolni datum za zacetek izvajanja
		/// ¦CA - PROJECT_START
		/// </summary>
        public DateTimeOffset? IsdmProjectStart { get; set; }

        /// <summary>
        /// Obvezna vrednost.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProjectLeaderId { get; set; }

        /// <summary>
        /// Items point back through IsdmConfirmationProjectOrderId. The string must match the
        /// property name on IsdmConfirmationProjectOrderItem.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
				//IsdmConfirmationProject
				new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderId", true),
            };
        }

        /// <summary>
        /// The header stores this order's key, so the rule carries false, matching the service
        /// order.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationProjectOrderId", false),
            };
        }
    }
}
