/*
 * Abstract header base for vacation requests that adds no members to GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Indm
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
