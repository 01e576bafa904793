using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

/// <summary>
/// Concrete serviced system bound to one header. It adds a contact collection on top of the base
/// documents collection.
/// </summary>
[MappingIgnore]
[Schema("Configuration")]
[CreateUpdate]
[RemovalCheck]
[AllowPartial]
public class IsdmConfigurationSystem : IndmConfigurationSystem
{
    /// <summary>
    /// Header foreign key. It is excluded from export and comparison.
    /// </summary>
    [Relationship("IsdmConfigurationHeader", "IsdmConfigurationSystems")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationHeaderId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationHeader? IsdmConfigurationHeader { get; set; }
    
    /// <summary>
    /// The collection starts empty, so a new system never exposes a null contacts list.
    /// </summary>
    public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = [];
}
