using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    /// <summary>
    /// Base type with no fields beyond GedmResource.
    /// </summary>
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationVacationType : GedmResource, IConfigurationData
    {
        protected IndmConfigurationVacationType()
        {
        }
    }
}
