/*
 * Empty abstract base for a vacation-type configuration record in the Configuration schema, built
 * on GedmResource.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationVacationType : GedmResource
    {
    }
}
