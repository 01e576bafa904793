/*
 * Abstract file category resource with one flag for the default app file category.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_32.Generic;

    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationFileCategory : GedmResource
    {
        /// <summary>
        /// Sets the flag to false explicitly; false is also the default for bool.
        /// </summary>
        protected IndmConfigurationFileCategory()
        {
            IndmDefaultAppFileCategory = false;
        }
        public bool IndmDefaultAppFileCategory { get; set; }
    }
}
