/*
 * Empty abstract header for activities on top of GedmProcess, adding no members.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Indm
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
