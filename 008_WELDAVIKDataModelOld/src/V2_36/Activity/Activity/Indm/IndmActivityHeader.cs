/*
 * Abstract header base for activities in the V2_36 model, adding no members to GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityHeader : GedmProcess
    {
        protected IndmActivityHeader()
        {
        }
    }
}
