/*
 * Abstract configuration resource that adds a single free-text note to GedmResource. It is marked
 * with the Configuration schema and create-update attributes, and the note stays null until it is
 * set.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityTemplate : GedmResource, IConfigurationData
    {
        public string IndmNote { get; set; }
    }
}
