/*
 * Abstract header base for time records, adding no members to GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTimeHeader : GedmProcess
    {
        protected IndmTimeHeader()
        {
        }
    }
}
