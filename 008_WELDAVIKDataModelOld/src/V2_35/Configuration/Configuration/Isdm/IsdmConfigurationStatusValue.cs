/*
 * Concrete status value that adds the link to its owning IsdmConfigurationStatus. The link is a
 * foreign-key id, whose Relationship attribute names the IsdmConfigurationStatusValues collection,
 * plus a navigation property kept out of JSON.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

[MappingIgnore]
[Schema("Configuration")]
[CreateUpdate]
public class IsdmConfigurationStatusValue : IndmConfigurationStatusValue
{
    [Relationship("IsdmConfigurationStatus", "IsdmConfigurationStatusValues")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationStatusId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationStatus? IsdmConfigurationStatus { get; set; }
}
