/*
 * Concrete Isdm quantity unit owned by an IsdmConfigurationHeader through
 * IsdmConfigurationHeaderId, the inverse of the header's IsdmConfigurationQuantityUnits. The
 * navigation property is excluded from JSON, comparison and export, so only the id travels.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial, CreateUpdate, RemovalCheck]
public class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
{
    [Relationship(relatesTo: nameof(IsdmConfigurationHeader), property: nameof(IsdmConfigurationHeader.IsdmConfigurationQuantityUnits))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationHeaderId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
