using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

/// <summary>
/// Concrete quantity unit bound to one header. Only the header link is added here, and the unit
/// fields live in the base class.
/// </summary>
[MappingIgnore]
[Schema("Configuration")]
[CreateUpdate]
[RemovalCheck]
[AllowPartial]
public class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
{
    /// <summary>
    /// Foreign key back to the header. It is ignored for export and comparison, so moving a unit
    /// between headers is not reported as a change.
    /// </summary>
    [Relationship("IsdmConfigurationHeader", "IsdmConfigurationQuantityUnits")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationHeaderId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationHeader? IsdmConfigurationHeader { get; set; }
}
