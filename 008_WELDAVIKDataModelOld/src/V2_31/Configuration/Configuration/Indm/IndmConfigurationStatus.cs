/*
 * Abstract status resource pairing an application-type enum, which defaults to Project and is
 * serialized as its name, with a free-text status type that starts as an empty string.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationStatus : GedmResource
{
	protected IndmConfigurationStatus()
	{
		IndmApplicationType = IndmConfirmationOrderApplicationType.Project;

		IndmStatusType = string.Empty;
	}

	[JsonConverter(typeof(StringEnumConverter))]
	public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }

	public string IndmStatusType { get; set; }
}
