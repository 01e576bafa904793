/*
 * Empty, abstract header base that ties GedmProcess to the V2_38 Activity schema for
 * IsdmActivityHeader to extend.
 */
using WELDAVIK.DataModel.Old.V2_38.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Indm
{
    [Schema(nameof(V2_38.Activity))]
    [CreateUpdate]
    public abstract class IndmActivityHeader : GedmProcess
    {
        protected IndmActivityHeader()
        {
        }
    }
}
