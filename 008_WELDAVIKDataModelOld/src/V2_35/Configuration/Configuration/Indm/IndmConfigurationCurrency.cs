/*
 * Abstract currency resource. Its default-currency flag is nullable, so an unset value is distinct
 * from false.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationCurrency : GedmResource
{
    public bool? IndmIsDefaultCurrency { get; set; }
}
