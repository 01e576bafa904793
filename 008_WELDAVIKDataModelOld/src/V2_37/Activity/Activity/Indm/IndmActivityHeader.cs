/*
 * Abstract header base for activities, adding only the schema attributes and a protected
 * constructor to GedmProcess.
 */
namespace WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_37.Generic;

    [Schema(GedmSchemaName.Activity)]
    [CreateUpdate]
    public abstract class IndmActivityHeader : GedmProcess
    {
        protected IndmActivityHeader()
        {
        }
    }
}
