/*
 * Abstract operation type resource that adds an IndmColor string to GedmResource; the color is
 * null until set.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationOperationType : GedmResource
    {
        public string IndmColor { get; set; }
    }
}
