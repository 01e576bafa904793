/*
 * Abstract, empty base for time headers built on GedmProcess; its protected constructor lets only
 * derived types create instances.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Time.Time.Indm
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
