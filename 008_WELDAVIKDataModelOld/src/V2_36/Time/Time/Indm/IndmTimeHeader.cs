/*
 * Abstract header base for time entries, adding only the schema attributes and a protected
 * constructor to GedmProcess.
 */
namespace WELDAVIK.DataModel.Old.V2_36.Time.Time.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_36.Generic;

    [Schema(ModuleEnum.Time)]
    [CreateUpdate]
    public abstract class IndmTimeHeader : GedmProcess
    {
        protected IndmTimeHeader()
        {
        }
    }
}
