/*
 * Abstract base for vacation request headers that adds nothing to GedmProcess beyond its schema
 * attributes and an empty protected constructor.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.VacationRequest.VacationRequest.Indm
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
