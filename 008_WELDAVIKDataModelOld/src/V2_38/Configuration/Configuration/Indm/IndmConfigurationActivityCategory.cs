/*
 * Abstract configuration record that adds no members of its own to GedmResource; all its data is
 * inherited, and only a subclass can construct it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityCategory : GedmResource, IConfigurationData
    {
        protected IndmConfigurationActivityCategory()
        {
        }
    }
}
