/*
 * Abstract configuration record that adds a single free-text note to GedmResource. The note has no
 * constructor default, so it starts null, whereas the attachment type sets its own note to empty.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityTemplate : GedmResource, IConfigurationData
    {
        protected IndmConfigurationActivityTemplate()
        {
        }

        public string IndmNote
        {
            get;
            set;
        }
    }
}
