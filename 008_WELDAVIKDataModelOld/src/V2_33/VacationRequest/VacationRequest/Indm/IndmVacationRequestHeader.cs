/*
 * Empty abstract header base for the VacationRequest schema, built on GedmProcess and extended by
 * IsdmVacationRequestHeader.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Indm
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
