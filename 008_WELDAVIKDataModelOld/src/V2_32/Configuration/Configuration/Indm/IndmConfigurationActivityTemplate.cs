/*
 * Abstract configuration resource that adds only a free-text IndmNote to GedmResource; the note is
 * not initialized, so it is null until assigned.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityTemplate : GedmResource
    {
        public string IndmNote { get; set; }
    }
}
