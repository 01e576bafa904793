/*
 * Abstract Activity-schema header base that adds only schema and create-update attributes to
 * GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Indm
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
