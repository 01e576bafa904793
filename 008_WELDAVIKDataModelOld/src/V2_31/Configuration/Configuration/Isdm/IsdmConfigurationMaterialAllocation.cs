/*
 * Concrete Isdm material allocation that adds a foreign key and a JSON-ignored navigation to its
 * parent IsdmConfigurationMaterial. The Relationship attribute names that material's
 * IsdmConfigurationMaterialAllocations collection as the inverse side.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial, CreateUpdate]
public class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
{
    [Relationship(relatesTo: nameof(IsdmConfigurationMaterial), property: nameof(IsdmConfigurationMaterial.IsdmConfigurationMaterialAllocations))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationMaterialId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
}
