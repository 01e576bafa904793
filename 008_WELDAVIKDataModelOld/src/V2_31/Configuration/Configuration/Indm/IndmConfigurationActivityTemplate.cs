/*
 * Abstract configuration resource in the Configuration schema whose only addition to GedmResource
 * is a free-text note.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationActivityTemplate : GedmResource
{
	public string IndmNote { get; set; }
}
