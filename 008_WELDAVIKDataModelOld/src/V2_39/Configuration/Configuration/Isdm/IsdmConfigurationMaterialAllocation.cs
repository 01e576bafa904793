/*
 * Holds an allocation row owned by an IsdmConfigurationMaterial rather than by the header. Unlike
 * the header's direct children, it has no RemovalCheck attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
public class IsdmConfigurationMaterialAllocation : Indm.IndmConfigurationMaterialAllocation
{
    [Relationship(nameof(IsdmConfigurationMaterial), nameof(IsdmConfigurationMaterial.IsdmConfigurationMaterialAllocations))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationMaterialId { get; set; }

    /// <summary>
    /// The back-reference to the material is left out of JSON, so serializing a material's
    /// allocations does not loop back to the material.
    /// </summary>
    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
}
