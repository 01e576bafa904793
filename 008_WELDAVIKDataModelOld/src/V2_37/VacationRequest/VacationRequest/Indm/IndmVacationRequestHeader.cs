/*
 * Empty, abstract header base that ties GedmProcess to the V2_37 VacationRequest schema for
 * IsdmVacationRequestHeader to extend.
 */
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Indm
{
    [Schema(nameof(V2_37.VacationRequest))]
    [CreateUpdate]
    public abstract class IndmVacationRequestHeader : GedmProcess
    {
        protected IndmVacationRequestHeader()
        {
        }
    }
}
