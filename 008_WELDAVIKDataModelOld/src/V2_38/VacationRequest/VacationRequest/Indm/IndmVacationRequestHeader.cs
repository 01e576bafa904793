/*
 * Abstract header base for vacation requests; it adds nothing to GedmProcess apart from its
 * VacationRequest schema and CreateUpdate tags.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequestHeader : GedmProcess
    {
        #region Constructors

        protected IndmVacationRequestHeader()
        {
        }

        #endregion
    }
}
