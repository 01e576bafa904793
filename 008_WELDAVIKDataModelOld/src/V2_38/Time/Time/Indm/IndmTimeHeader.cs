/*
 * Abstract header base for time records; it adds nothing to GedmProcess beyond its Time schema and
 * CreateUpdate tags.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTimeHeader : GedmProcess
    {
        #region Constructors

        protected IndmTimeHeader()
        {
        }

        #endregion
    }
}
