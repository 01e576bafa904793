/*
 * Abstract cost type resource that adds no members to GedmResource, carrying only its Schema and
 * CreateUpdate markers.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationCostType : GedmResource
    {
        protected IndmConfigurationCostType()
        {
        }
    }
}
