/*
 * Holds a material for an IsdmConfigurationHeader. It is a child of the header through the usual
 * key and reference, and it is also the parent of its own allocation rows.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[RemovalCheck]
public class IsdmConfigurationMaterial : Indm.IndmConfigurationMaterial
{
    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationMaterials))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    /// <summary>
    /// Starts as an empty list. Each allocation's Relationship attribute points at this collection
    /// by name, through IsdmConfigurationMaterialId.
    /// </summary>
    public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } =
        new List<IsdmConfigurationMaterialAllocation>();
}
