/*
 * Empty abstract header base for the Activity schema, built on GedmProcess and extended by
 * IsdmActivityHeader.
 */
using WELDAVIK.DataModel.Old.V2_34.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Indm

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
