/*
 * Declares an empty abstract resource type that inherits everything from GedmResource and carries
 * the Configuration schema and CreateUpdate attributes.
 */
using WELDAVIK.DataModel.Old.V2_31.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm
{
    /// <summary>
    /// Being abstract, only derived classes can be instantiated.
    /// </summary>
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationVacationType : GedmResource
    {
    }
}
