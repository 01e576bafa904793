/*
 * Abstract configuration resource that adds only an optional free-text note to its GedmResource
 * base.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationActivityTemplate : GedmResource
{
    public string? IndmNote { get; set; }
}
