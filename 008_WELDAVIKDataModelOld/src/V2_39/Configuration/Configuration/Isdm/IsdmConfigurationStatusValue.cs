/*
 * Holds one value of an IsdmConfigurationStatus, linked to that status by key and back-reference.
 * Unlike most types here, it carries neither AllowPartial nor RemovalCheck.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[CreateUpdate]
public class IsdmConfigurationStatusValue : Indm.IndmConfigurationStatusValue
{
    [Relationship(nameof(IsdmConfigurationStatus), nameof(IsdmConfigurationStatus.IsdmConfigurationStatusValues))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationStatusId { get; set; }

    /// <summary>
    /// The back-reference to the status is excluded from JSON, so serializing a status does not
    /// cycle through its values.
    /// </summary>
    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
}
