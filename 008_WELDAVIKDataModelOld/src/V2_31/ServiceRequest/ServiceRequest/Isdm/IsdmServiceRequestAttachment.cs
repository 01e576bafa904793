using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm
{
	/// <summary>
	/// Attachment entity that belongs to one IsdmServiceRequest through IsdmServiceRequestId. The
	/// back-reference is excluded from JSON and navigation, so serialising a request does not loop
	/// from parent to child and back.
	/// </summary>
	[Schema("ServiceRequest")]
	[CreateUpdate]
	public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
	{
		//<span class="entity-guid" hidden="hidden">92E18D6ABF7E47128195A16177C0431F</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">ISDM ServiceRequest Attachment</span>

		/// <summary>
		/// Gets or sets the ISDM категория.
		/// </summary>
		/// <value>
		/// The ISDM категория.
		/// </value>
		//<span class="property-guid" hidden="hidden">0A89F3CFB07940EDA965B50679A5D466</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:05</span>
		//<span class="property-description" hidden="hidden">File Category</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationFileCategory IsdmCategory { get; set; }

		/// <summary>
		/// Gets or sets the ISDM категория identifier.
		/// </summary>
		/// <value>
		/// The ISDM категория identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">0A89F3CFB07940EDA965B50679A5D466</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:05</span>
		//<span class="property-description" hidden="hidden">File Category</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmCategoryId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM service request identifier.
		/// </summary>
		/// <value>
		/// The ISDM service request identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">606DE43B68294869B86D876F75D3D162</span>
		//<span class="property-definition-required">true</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:20:35</span>
		//<span class="property-description" hidden="hidden">ISDM Service Request</span>
		[Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
		[CompareIgnore, ExportIgnore]
		public string IsdmServiceRequestId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM service request.
		/// </summary>
		/// <value>
		/// The ISDM service request.
		/// </value>
		//<span class="property-guid" hidden="hidden">41E991BC6BEC4940B1452A736C50CC8E</span>
		//<span class="property-definition-required">true</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:20:12</span>
		//<span class="property-description" hidden="hidden">ISDM Service Request</span>
		[JsonIgnore, NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmServiceRequest IsdmServiceRequest { get; set; }

		/// <summary>
		/// Attachments have no children. The method returns null rather than an empty collection,
		/// so callers must check for null.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			//<rules></rules>

			return null;
		}

		/// <summary>
		/// The parent rule names the request type, the foreign key column and this holder type.
		/// This matches the commented rule, which marks the attachment as the foreign-key holder.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			//<rules>
			//<rule id="41F6A1A2EA4047628EA81084E63B2C35" enabled="true" type="Foreign" import="true" export="ForeignKeyHolder">
			//  <foreignkeyholder>ODataDM.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment</foreignkeyholder>
			//  <foreignkey>IsdmServiceRequestId</foreignkey>
			//  <foreignkeytarget>ODataDM.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest</foreignkeytarget>
			//  <foreignkeypart>true</foreignkeypart>
			//</rule>
			//</rules>

			return new[]
			{
				new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestAttachment), true),
			};
		}
	}
}
