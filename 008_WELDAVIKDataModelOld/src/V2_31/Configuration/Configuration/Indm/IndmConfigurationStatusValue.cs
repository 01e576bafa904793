/*
 * Abstract status-value resource with no members beyond GedmResource; IsdmConfigurationStatusValue
 * attaches it to a status.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationStatusValue : GedmResource
{
}
