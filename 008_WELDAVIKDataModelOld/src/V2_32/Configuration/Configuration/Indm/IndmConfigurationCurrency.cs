/*
 * Abstract currency resource that adds a single default-currency flag to GedmResource.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_32.Generic;

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationCurrency : GedmResource
    {
        /// <summary>
        /// Nullable, so a currency can be marked true, marked false, or left unset as null.
        /// </summary>
        public bool? IndmIsDefaultCurrency { get; set; }
    }
}
