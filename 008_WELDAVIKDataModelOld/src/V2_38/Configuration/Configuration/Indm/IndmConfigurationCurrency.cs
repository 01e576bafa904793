/*
 * Abstract currency record that adds one nullable flag to GedmResource. The flag can be true,
 * false or null when unset, and nothing here limits how many currencies set it true.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationCurrency : GedmResource, IConfigurationData
    {
        public bool? IndmIsDefaultCurrency
        {
            get;
            set;
        }

        protected IndmConfigurationCurrency()
        {
        }
    }
}
