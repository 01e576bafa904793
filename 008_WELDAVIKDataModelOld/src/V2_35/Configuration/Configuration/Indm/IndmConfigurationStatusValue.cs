/*
 * Abstract status-value resource with no members of its own; IsdmConfigurationStatusValue extends
 * it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationStatusValue : GedmResource
{
}
