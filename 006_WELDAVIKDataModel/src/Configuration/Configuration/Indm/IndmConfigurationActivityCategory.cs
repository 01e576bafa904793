/*
 * Abstract configuration resource type that adds no members to GedmResource and carries only the
 * Configuration schema and create-update markings.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityCategory : GedmResource, IConfigurationData
    {
    }
}
