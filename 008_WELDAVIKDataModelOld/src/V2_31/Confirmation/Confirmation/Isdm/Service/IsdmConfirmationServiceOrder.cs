using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service
{
	/// <summary>
	/// Confirmation entity for a service order. It owns a collection of service order items and
	/// refers to a service system through GedmLocalReference.
	/// </summary>
	[Schema("Confirmation")]
	[CreateUpdate]
	public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
	{
		//<span class="entity-guid" hidden="hidden">a2735c69-1738-4c6b-8bc7-55edafd71963</span>
		//<span class="entity-def-time" hidden="hidden">06/07/2018 22:11:00</span>
		//<span class="entity-description" hidden="hidden">Specification for customer (planned and done) and internal (employee) service orders</span>
		public IsdmConfirmationServiceOrder()
		{
			// Explicitly false, although the property is a nullable bool. New orders therefore
			// start as planned, not as unknown.
			IsdmIsUnplannedTask        = false;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the is isdm unplanned task.
		/// </summary>
		/// <value>
		/// The is isdm unplanned task.
		/// </value>
		//<span class="property-guid" hidden="hidden">dae02df1-14ba-4f53-9977-a90f56781a27</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">17/10/2018 10:55:00</span>
		//<span class="property-description" hidden="hidden">Specifies whether it’s an unplanned order.</span>
		public bool? IsdmIsUnplannedTask { get; set; }

		/// <summary>
		/// Starts as an empty list, so callers can add items without a null check.
		/// </summary>
		public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

		/// <summary>
		/// Gets or sets the is service system.
		/// </summary>
		/// <value>
		/// The is service system.
		/// </value>
		//<span class="property-guid" hidden="hidden">0eb89150-e08f-484e-90c2-9cc283bc9309</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">06/07/2018 23:19:00</span>
		//<span class="property-description" hidden="hidden">The technical system the customer service request refers to.</span>
		public GedmLocalReference IsdmServiceSystem { get; set; }
		/// <summary>
		/// Gets or sets the is service system identifier.
		/// </summary>
		/// <value>
		/// The is service system identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">0eb89150-e08f-484e-90c2-9cc283bc9309</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">06/07/2018 23:19:00</span>
		//<span class="property-description" hidden="hidden">The technical system the customer service request refers to.</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmServiceSystemId { get; set; }

		#endregion

		
		/// <summary>
		/// Gets the child items.
		/// </summary>
		/// <returns></returns>
		public ICollection<NavigationRule> GetChildItems()
		{
			// Items are linked by IsdmConfirmationServiceOrderId, and the flag is true.
			var rules = new List<NavigationRule>
			{
				new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderId", true)
			};

			return rules;

		}
		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <returns></returns>
		public ICollection<NavigationRule> GetParent()
		{
			// The confirmation header is the parent, joined through
			// IsdmConfirmationServiceOrderId, and the flag is false.
			var rules = new[]
			{
				new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationServiceOrderId", false)
			};

			return rules;

		}
	}
}
