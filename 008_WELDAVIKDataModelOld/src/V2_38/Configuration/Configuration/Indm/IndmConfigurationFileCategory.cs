/*
 * Abstract file-category record that adds one flag to GedmResource. The constructor sets the flag
 * to false, which matches the bool default. Nothing here limits how many categories mark
 * themselves as the default.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationFileCategory : GedmResource, IConfigurationData
    {
        protected IndmConfigurationFileCategory()
        {
            IndmDefaultAppFileCategory = false;
        }

        public bool IndmDefaultAppFileCategory
        {
            get;
            set;
        }
    }
}
