/*
 * Abstract operation-type resource that adds an optional colour stored as free text.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationOperationType : GedmResource
{
    public string? IndmColor { get; set; }
}
