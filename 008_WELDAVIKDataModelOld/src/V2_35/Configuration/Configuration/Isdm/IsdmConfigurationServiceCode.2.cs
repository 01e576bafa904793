using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

/// <summary>
/// Concrete service code bound to one header. The code type and its default come from the base
/// class.
/// </summary>
[MappingIgnore]
[Schema("Configuration")]
[CreateUpdate]
[RemovalCheck]
[AllowPartial]
public class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
{
    /// <summary>
    /// Header foreign key. It is excluded from export and comparison, so equal codes under
    /// different headers still compare equal.
    /// </summary>
    [Relationship("IsdmConfigurationHeader", "IsdmConfigurationServiceCodes")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationHeaderId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationHeader? IsdmConfigurationHeader { get; set; }
}
