/*
 * Abstract header base for vacation requests, with nothing of its own beyond the schema attributes
 * and a protected constructor.
 */
namespace WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_36.Generic;

    [Schema(ModuleEnum.VacationRequest)]
    [CreateUpdate]
    public abstract class IndmVacationRequestHeader : GedmProcess
    {
        protected IndmVacationRequestHeader()
        {
        }
    }
}
