using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm
{
	/// <summary>
	/// Abstract header base. It adds nothing beyond the process fields it inherits from
	/// GedmProcess.
	/// </summary>
	[Schema("ServiceRequest")]
	[CreateUpdate]
	public abstract class IndmServiceRequestHeader : Generic.GedmProcess
	{
		//<span class="entity-guid" hidden="hidden">BBD286ABE7FD460EA98F6B60365DC089</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">Individual Service Request Header</span>
	}
}
