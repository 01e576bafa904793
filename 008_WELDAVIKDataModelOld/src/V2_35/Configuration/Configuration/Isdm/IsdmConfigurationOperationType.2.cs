using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

/// <summary>
/// Concrete entity that ties an operation type to one header. The base class carries the data, and
/// this class adds only the foreign key and its navigation.
/// </summary>
[MappingIgnore]
[Schema("Configuration")]
[CreateUpdate]
[RemovalCheck]
[AllowPartial]
public class IsdmConfigurationOperationType : IndmConfigurationOperationType
{
    /// <summary>
    /// Foreign key to the owning header. It is left out of export and comparison, so records match
    /// on content rather than on parent id.
    /// </summary>
    [Relationship("IsdmConfigurationHeader", "IsdmConfigurationOperationTypes")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationHeaderId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationHeader? IsdmConfigurationHeader { get; set; }
}
