/*
 * Abstract activity category resource that adds nothing to GedmResource beyond its Schema and
 * CreateUpdate markers.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationActivityCategory : GedmResource
    {
        protected IndmConfigurationActivityCategory()
        {
        }
    }
}
