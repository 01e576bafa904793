/*
 * Abstract file category that adds one non-nullable flag. The protected constructor sets it to
 * false, which is also the default a bool gets without it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationFileCategory : GedmResource, IConfigurationData
    {
        protected IndmConfigurationFileCategory()
        {
            IndmDefaultAppFileCategory = false;
        }

        public bool IndmDefaultAppFileCategory { get; set; }
    }
}
