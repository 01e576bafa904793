/*
 * Concrete Isdm service code attached to an IsdmConfigurationHeader via a foreign-key id. The
 * Relationship attribute pairs that id with the header's IsdmConfigurationServiceCodes collection.
 * The navigation object is ignored by JSON, comparison and export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial, CreateUpdate, RemovalCheck]
public class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
{
    [Relationship(relatesTo: nameof(IsdmConfigurationHeader), property: nameof(IsdmConfigurationHeader.IsdmConfigurationServiceCodes))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationHeaderId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
