/*
 * Holds a cost type for an IsdmConfigurationHeader. It has the same header key and back-reference
 * pair as the other child types in this folder.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[RemovalCheck]
public class IsdmConfigurationCostType : Indm.IndmConfigurationCostType
{
    /// <summary>
    /// The Relationship attribute names the parent type and its IsdmConfigurationCostTypes
    /// collection. Both names come from nameof, so a rename on either side is checked when the code
    /// compiles.
    /// </summary>
    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationCostTypes))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
