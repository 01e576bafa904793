/*
 * Empty abstract header for vacation requests on top of GedmProcess, adding no members.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Indm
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
