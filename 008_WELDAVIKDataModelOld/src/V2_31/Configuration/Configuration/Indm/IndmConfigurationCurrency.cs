/*
 * Abstract currency resource whose only addition is a nullable default-currency flag, left null
 * until set.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationCurrency : GedmResource
{
	public bool? IndmIsDefaultCurrency { get; set; }
}
