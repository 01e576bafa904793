using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    /// <summary>
    /// Pause reason base. It has no fields of its own.
    /// </summary>
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationTimePauseReason : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationTimePauseReason()
        {
        }
    }
}
