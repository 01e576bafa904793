/*
 * Abstract service-code resource whose single enum field defaults to ConditionCode and is written
 * to JSON by StringEnumConverter as the member name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationServiceCode : GedmResource
{
	protected IndmConfigurationServiceCode()
	{
		IndmServiceCodeType = IndmServiceCodeType.ConditionCode;
	}

	[JsonConverter(typeof(StringEnumConverter))]
	public IndmServiceCodeType IndmServiceCodeType { get; set; }
}
