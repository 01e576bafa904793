/*
 * Empty abstract header base for the Time schema, built on GedmProcess; IsdmTimeHeader is the
 * concrete type built on it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_33.Time.Time.Indm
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
