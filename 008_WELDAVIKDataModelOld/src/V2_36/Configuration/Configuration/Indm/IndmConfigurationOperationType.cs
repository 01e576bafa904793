/*
 * Abstract operation type resource whose only addition to GedmResource is an IndmColor string,
 * left null until set.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationOperationType : GedmResource
    {
        public string IndmColor { get; set; }
        protected IndmConfigurationOperationType()
        {
        }
    }
}
