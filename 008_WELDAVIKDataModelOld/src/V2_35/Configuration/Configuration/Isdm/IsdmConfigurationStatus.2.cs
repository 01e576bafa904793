using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

/// <summary>
/// Concrete status bound to one header, which also owns its status values through a child
/// collection.
/// </summary>
[MappingIgnore]
[Schema("Configuration")]
[CreateUpdate]
[RemovalCheck]
[AllowPartial]
public class IsdmConfigurationStatus : IndmConfigurationStatus
{
    /// <summary>
    /// Header foreign key. It is excluded from export and comparison like the other header links.
    /// </summary>
    [Relationship("IsdmConfigurationHeader", "IsdmConfigurationStatuses")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationHeaderId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationHeader? IsdmConfigurationHeader { get; set; }

    /// <summary>
    /// Child values start empty rather than null, so callers can add to the collection or loop over
    /// it without a null check.
    /// </summary>
    public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } = [];
}
