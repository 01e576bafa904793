/*
 * Abstract activity template resource whose only addition to GedmResource is a free-text IndmNote,
 * which starts null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationActivityTemplate : GedmResource
    {
        public string IndmNote { get; set; } 

        protected IndmConfigurationActivityTemplate()
        {
        }
    }
}
