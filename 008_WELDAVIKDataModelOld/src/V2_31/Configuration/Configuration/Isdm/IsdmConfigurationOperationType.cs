/*
 * Concrete Isdm operation type tied to one IsdmConfigurationHeader by a foreign-key string. The
 * Relationship attribute names IsdmConfigurationOperationTypes as the header-side collection. The
 * navigation is JSON-ignored, so serializing does not loop back through the header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial, CreateUpdate, RemovalCheck]
public class IsdmConfigurationOperationType : IndmConfigurationOperationType
{
    [Relationship(relatesTo: nameof(IsdmConfigurationHeader), property: nameof(IsdmConfigurationHeader.IsdmConfigurationOperationTypes))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationHeaderId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
