/*
 * Holds a status for an IsdmConfigurationHeader. It is linked to the header by key and reference,
 * and it is also the parent of the IsdmConfigurationStatusValue rows listed in its own collection.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[RemovalCheck]
public class IsdmConfigurationStatus : Indm.IndmConfigurationStatus
{
    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationStatuses))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    /// <summary>
    /// Starts as an empty List. Each status value finds this collection through the Relationship
    /// attribute on its IsdmConfigurationStatusId key.
    /// </summary>
    public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } =
        new List<IsdmConfigurationStatusValue>();
}
