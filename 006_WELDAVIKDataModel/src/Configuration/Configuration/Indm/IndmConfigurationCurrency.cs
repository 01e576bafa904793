/*
 * Abstract configuration currency. Its default-currency flag is a nullable bool, so besides true
 * and false it can be left unset as null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationCurrency : GedmResource, IConfigurationData
    {
        public bool? IndmIsDefaultCurrency { get; set; }
    }
}
