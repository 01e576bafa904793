/*
 * Concrete Isdm system tied to an IsdmConfigurationHeader by a foreign key paired with
 * IsdmConfigurationSystems. It adds a list of system contacts alongside the attachments it
 * inherits.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial, CreateUpdate, RemovalCheck]
public class IsdmConfigurationSystem : IndmConfigurationSystem
{
    [Relationship(relatesTo: nameof(IsdmConfigurationHeader), property: nameof(IsdmConfigurationHeader.IsdmConfigurationSystems))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationHeaderId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    /// <summary>
    /// Starts empty so contacts can be added without a null check; each contact points back through
    /// IsdmConfigurationSystemId.
    /// </summary>
    public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } =
        new List<IsdmConfigurationSystemContact>();
}
