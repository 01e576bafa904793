/*
 * Holds a system for an IsdmConfigurationHeader. It is linked to the header by the shared key and
 * reference pattern and holds its own list of system contacts.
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
public class IsdmConfigurationSystem : Indm.IndmConfigurationSystem
{
    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationSystems))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    /// <summary>
    /// Starts empty, like the header's collections, so contacts can be added right after
    /// construction without a null check.
    /// </summary>
    public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } =
        new List<IsdmConfigurationSystemContact>();
}
