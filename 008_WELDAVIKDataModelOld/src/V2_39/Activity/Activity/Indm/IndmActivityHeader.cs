/*
 * Abstract header base for activities; it adds nothing to GedmProcess beyond the Activity schema
 * and CreateUpdate tags.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityHeader : GedmProcess
    {
        #region Constructors

        protected IndmActivityHeader()
        {
        }

        #endregion
    }
}
