using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm
{
	/// <summary>
	/// Header entity marked with Header that wraps a single service request. It is the top of the
	/// navigation chain: request, then attachments and items.
	/// </summary>
	[Schema("ServiceRequest")]
	[CreateUpdate]
	[Header]
	public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
	{
		//<span class="entity-guid" hidden="hidden">4576682FBD1F401898D88161C2BBA3B6</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">ISDM Service Request Header</span>

		/// <summary>
		/// Gets or sets the ISDM service request.
		/// </summary>
		/// <value>
		/// The ISDM service request.
		/// </value>
		//<span class="property-guid" hidden="hidden">0B012024E49E4981B5C2FC834DF9AB1E</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:29:18</span>
		//<span class="property-description" hidden="hidden">ServiceRequest</span>
		public IsdmServiceRequest IsdmServiceRequest { get; set; }

		/// <summary>
		/// Gets or sets the ISDM service request identifier.
		/// </summary>
		/// <value>
		/// The ISDM service request identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">0B012024E49E4981B5C2FC834DF9AB1E</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:29:18</span>
		//<span class="property-description" hidden="hidden">ServiceRequest</span>
		[CompareIgnore, ExportIgnore]
		public string IsdmServiceRequestId { get; set; }

		/// <summary>
		/// The request is listed as a child of the header, joined on IsdmServiceRequestId. This
		/// type is the key holder, and the flag is false.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			// A List is returned here, whereas the other rule methods return arrays. Either way,
			// each call builds a fresh instance.
			return new List<NavigationRule>()
			{
				new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestHeader), false)
			};
		}

		/// <summary>
		/// A header has no parent, so the method returns null. Callers walking upward stop here.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			//<rule id="DBB35DCDE6AE48AFA466E35FF6A1090D" enabled="true" type="Foreign" import="false" export="ForeignKeyHolder">
			//  <foreignkeyholder>ODataDM.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader</foreignkeyholder>
			//  <foreignkey>IsdmServiceRequestId</foreignkey>
			//  <foreignkeytarget>ODataDM.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest</foreignkeytarget>
			//  <foreignkeypart>true</foreignkeypart>
			//</rule>

			return null;
		}

		/// <summary>
		/// Headers of this type are always exportable. No condition is checked.
		/// </summary>
		public bool CanExport()
		{
			// This is unconditional, so export is not gated by the header's state or by its
			// contents.
			return true;
		}
	}
}
