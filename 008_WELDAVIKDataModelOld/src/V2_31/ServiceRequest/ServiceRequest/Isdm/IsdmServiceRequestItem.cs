using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm
{
	[Schema("ServiceRequest")]
	[CreateUpdate]
	public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
	{
		//<span class="entity-guid" hidden="hidden">6042B1AC3F3E407AA593EDF0ACB4C191</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">ISDM Interface ServiceRequest Item</span>

		/// <summary>
		/// Gets or sets the ISDM материал.
		/// </summary>
		/// <value>
		/// The ISDM материал.
		/// </value>
		//<span class="property-guid" hidden="hidden">45C3B3EA2EBD45BDBB5014F8E478B7A0</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:33:44</span>
		//<span class="property-description" hidden="hidden">Material</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationMaterial IsdmMaterial { get; set; }

		/// <summary>
		/// Gets or sets the ISDM volume unit.
		/// </summary>
		/// <value>
		/// The ISDM volume unit.
		/// </value>
		//<span class="property-guid" hidden="hidden">B618800442724933B2C5B773423F98A5</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:34:45</span>
		//<span class="property-description" hidden="hidden">Unit</span>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

		/// <summary>
		/// Gets or sets the ISDM материал identifier.
		/// </summary>
		/// <value>
		/// The ISDM материал identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">45C3B3EA2EBD45BDBB5014F8E478B7A0</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:33:44</span>
		//<span class="property-description" hidden="hidden">Material</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmMaterialId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM volume unit identifier.
		/// </summary>
		/// <value>
		/// The ISDM volume unit identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">B618800442724933B2C5B773423F98A5</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:34:45</span>
		//<span class="property-description" hidden="hidden">Unit</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmVolumeUnitId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM service request identifier.
		/// </summary>
		/// <value>
		/// The ISDM service request identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">30E4236EB1044F458D706C6CBCCB6E06</span>
		//<span class="property-definition-required">true</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:32:14</span>
		//<span class="property-description" hidden="hidden">ISDM Service Request</span>
		[Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
		[CompareIgnore, ExportIgnore]
		public string IsdmServiceRequestId { get; set; }

		/// <summary>
		/// Gets or sets the ISDM service request.
		/// </summary>
		/// <value>
		/// The ISDM service request.
		/// </value>
		//<span class="property-guid" hidden="hidden">E25406D64E544EA3A701113E82E4D914</span>
		//<span class="property-definition-required">true</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:32:01</span>
		//<span class="property-description" hidden="hidden">ISDM Service Request</span>
		[JsonIgnore, NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmServiceRequest IsdmServiceRequest { get; set; }

		public ICollection<NavigationRule> GetChildItems()
		{
			//<rules></rules>

			return null;
		}

		public ICollection<NavigationRule> GetParent()
		{
			//<rules>
			//<rule id="1B6F9A19FE2E4E259F629382363AE91B" enabled="true" type="Foreign" import="true" export="ForeignKeyHolder">
			//  <foreignkeyholder>ODataDM.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem</foreignkeyholder>
			//  <foreignkey>IsdmServiceRequestId</foreignkey>
			//  <foreignkeytarget>ODataDM.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest</foreignkeytarget>
			//  <foreignkeypart>true</foreignkeypart>
			//</rule>
			//</rules>

			return new[]
			{
				new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestItem), true),
			};
		}
	}
}
