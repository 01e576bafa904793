/*
 * Concrete Isdm status that belongs to an IsdmConfigurationHeader through a foreign key paired
 * with IsdmConfigurationStatuses. It also owns its own list of status values, forming a header,
 * status and value chain.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial, CreateUpdate, RemovalCheck]
public class IsdmConfigurationStatus : IndmConfigurationStatus
{
    [Relationship(relatesTo: nameof(IsdmConfigurationHeader), property: nameof(IsdmConfigurationHeader.IsdmConfigurationStatuses))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationHeaderId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    /// <summary>
    /// Starts as an empty list so a status can collect values at once; each value points back
    /// through IsdmConfigurationStatusId.
    /// </summary>
    public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } =
        new List<IsdmConfigurationStatusValue>();
}
