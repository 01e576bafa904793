/*
 * Abstract currency resource on GedmResource that adds only a nullable default-currency flag.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationCurrency : GedmResource,
        IConfigurationData
    {
        /// <summary>
        /// Nullable, so a new instance holds null, which is distinct from false, until a value is
        /// set.
        /// </summary>
        public bool? IndmIsDefaultCurrency { get; set; }

        protected IndmConfigurationCurrency()
        {                        
            
        }
    }
}
