/*
 * Abstract VacationRequest-schema header base; it adds only schema and create-update attributes to
 * GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
	[CreateUpdate]
	public abstract class IndmVacationRequestHeader : GedmProcess
    {
		protected IndmVacationRequestHeader()
		{

		}
		
	}
}
