/*
 * Abstract operation-type resource adding only a color string, which has no default and starts
 * null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationOperationType : GedmResource
{
	public string IndmColor { get; set; }
}
