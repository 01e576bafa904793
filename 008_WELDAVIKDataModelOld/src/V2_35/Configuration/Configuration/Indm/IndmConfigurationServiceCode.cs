/*
 * Abstract service-code resource with a single enum property. The expression-bodied constructor
 * defaults it to ConditionCode, and StringEnumConverter serializes it by member name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationServiceCode : GedmResource
{
    protected IndmConfigurationServiceCode() => IndmServiceCodeType = IndmServiceCodeType.ConditionCode;

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmServiceCodeType IndmServiceCodeType { get; set; }
}
