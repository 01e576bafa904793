/*
 * Abstract pause reason resource. Its empty protected constructor only limits construction to
 * derived types.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationTimePauseReason : GedmResource
    {
        protected IndmConfigurationTimePauseReason()
        {
        }
    }
}
