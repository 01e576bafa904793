/*
 * Empty abstract header for time entries on top of GedmProcess; it adds no state of its own.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Time.Time.Indm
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
