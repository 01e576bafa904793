/*
 * Abstract status definition that pairs an application type, defaulting to Project, with a
 * free-text status type that starts empty.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationStatus : GedmResource
{
    protected IndmConfigurationStatus()
    {
        IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
        IndmStatusType = string.Empty;
    }

    /// <summary>
    /// StringEnumConverter writes the member name, so the JSON holds "Project" rather than a
    /// number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }

    public string IndmStatusType { get; set; }
}
