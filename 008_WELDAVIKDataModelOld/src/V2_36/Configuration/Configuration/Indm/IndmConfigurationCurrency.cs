/*
 * Abstract currency resource adding one nullable flag, IndmIsDefaultCurrency. It starts null, so
 * it can be true, false or unset.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationCurrency : GedmResource
    {
        public bool? IndmIsDefaultCurrency { get; set; }

        protected IndmConfigurationCurrency()
        {
        }
    }
}
