using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm
{
	/// <summary>
	/// Abstract base that adds a free-text note and a reference-order string to the generic order
	/// fields. The ISDM request derives from it.
	/// </summary>
	[Schema("ServiceRequest")]
	[CreateUpdate]
	public abstract class IndmServiceRequest : Generic.GedmOrder
	{
		//<span class="entity-guid" hidden="hidden">6E37F638BA3E452A94FF12A34AECF86F</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">Individual Service Request</span>

		/// <summary>
		/// Gets or sets the indm note.
		/// </summary>
		/// <value>
		/// The indm note.
		/// </value>
		//<span class="property-guid" hidden="hidden">C69A41254DB342A8894E1F9F52FE6D73</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:18:41</span>
		//<span class="property-description" hidden="hidden">Note</span>
		public string IndmNote { get; set; }

		/// <summary>
		/// Gets or sets the indm reference order.
		/// </summary>
		/// <value>
		/// The indm reference order.
		/// </value>
		//<span class="property-guid" hidden="hidden">784F5C515FB54E28AA79F98545667771</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:18:28</span>
		//<span class="property-description" hidden="hidden">Reference Request</span>
		public string IndmReferenceOrder { get; set; }
	}
}
