using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm
{
	/// <summary>
	/// Data-model entity for a service request. It links to contact, customer, employee and system
	/// records through reference properties, each paired with a string identifier, and it owns two
	/// child collections, documents and items, that are navigated by IsdmServiceRequestId.
	/// </summary>
	[Employee("IsdmEmployee")]
	[Schema("ServiceRequest")]
	[CreateUpdate]
	public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
	{
		//<span class="entity-guid" hidden="hidden">A105198D7A0E44E89DE00069B89A2D5F</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">ISDM ServiceRequest(z.B. Installationsauftrag)</span>

		/// <summary>
		/// Gets or sets the ISDM контактное лицо.
		/// </summary>
		/// <value>
		/// The ISDM контактное лицо.
		/// </value>
		//<span class="property-guid" hidden="hidden">82DF3FF2FFF14E969E4C653C20059107</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:14</span>
		//<span class="property-description" hidden="hidden">Contact Person</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationContact IsdmContactPerson { get; set; }

		/// <summary>
		/// Gets or sets the ISDM заказчик.
		/// </summary>
		/// <value>
		/// The ISDM заказчик.
		/// </value>
		//<span class="property-guid" hidden="hidden">2D3C486EDC3041A1A489D807D5537409</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:26</span>
		//<span class="property-description" hidden="hidden">Customer</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationContact IsdmCustomer { get; set; }

		/// <summary>
		/// Gets or sets the ISDM сотрудник.
		/// </summary>
		/// <value>
		/// The ISDM сотрудник.
		/// </value>
		//<span class="property-guid" hidden="hidden">8BBDC5A50F09449F9B090B4257CB18FB</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:38</span>
		//<span class="property-description" hidden="hidden">Responsible Employee</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

		/// <summary>
		/// Gets or sets the ISDM система.
		/// </summary>
		/// <value>
		/// The ISDM система.
		/// </value>
		//<span class="property-guid" hidden="hidden">F46D3BF5481546329A8B96FCC305F4A6</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:50</span>
		//<span class="property-description" hidden="hidden">Object</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationSystem IsdmSystem { get; set; }

		/// <summary>
		/// Gets or sets the ISDM контактное лицо identifier.
		/// </summary>
		/// <value>
		/// The ISDM контактное лицо identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">82DF3FF2FFF14E969E4C653C20059107</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:14</span>
		//<span class="property-description" hidden="hidden">Contact Person</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmContactPersonId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM заказчик identifier.
		/// </summary>
		/// <value>
		/// The ISDM заказчик identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">2D3C486EDC3041A1A489D807D5537409</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:26</span>
		//<span class="property-description" hidden="hidden">Customer</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmCustomerId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM сотрудник identifier.
		/// </summary>
		/// <value>
		/// The ISDM сотрудник identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">8BBDC5A50F09449F9B090B4257CB18FB</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:38</span>
		//<span class="property-description" hidden="hidden">Responsible Employee</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmEmployeeId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM система identifier.
		/// </summary>
		/// <value>
		/// The ISDM система identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">F46D3BF5481546329A8B96FCC305F4A6</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:50</span>
		//<span class="property-description" hidden="hidden">Object</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmSystemId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM документы.
		/// </summary>
		/// <value>
		/// The ISDM документы.
		/// </value>
		//<span class="property-guid" hidden="hidden">811E92DC921D4BAB872FF38495F033D5</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:11:43</span>
		//<span class="property-description" hidden="hidden">Attachments</span>
		public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();

		/// <summary>
		/// Gets or sets the ISDM items.
		/// </summary>
		/// <value>
		/// The ISDM items.
		/// </value>
		//<span class="property-guid" hidden="hidden">0EC30E41B02241CA806EDAC45D674DB5</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:31:48</span>
		//<span class="property-description" hidden="hidden">Items</span>
		public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

		/// <summary>
		/// Lists the child types that hold a foreign key back to this request. Both attachments and
		/// items use the IsdmServiceRequestId column, and both rules pass true. A new child
		/// collection needs a matching rule here, or navigation will not reach it.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			// A new array is returned on every call, so callers cannot change the rule set by
			// altering the returned collection.
			return new[]
			{
				new NavigationRule(typeof(IsdmServiceRequestAttachment), "IsdmServiceRequestId", true),
				new NavigationRule(typeof(IsdmServiceRequestItem), "IsdmServiceRequestId", true),
			};
		}

		/// <summary>
		/// The header is given as the parent, joined through its own IsdmServiceRequestId. The flag
		/// is false, which differs from the child rules above.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			// The header is the only parent listed. The header's own GetChildItems points back to
			// this type, so the two sides have to stay consistent.
			return new[]
			{
				new NavigationRule(typeof(IsdmServiceRequestHeader), "IsdmServiceRequestId", false),
			};
		}

	}
}
