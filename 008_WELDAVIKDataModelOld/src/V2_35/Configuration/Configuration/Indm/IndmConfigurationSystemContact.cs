/*
 * Abstract system-contact link that implements IData directly instead of deriving from
 * GedmResource. Because of this it declares its own id, version, timestamps and deleted flag, each
 * with an explicit JSON name. The constructor empties GedmGlobalId, while Id and Version use null!
 * and are given no value.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
public abstract class IndmConfigurationSystemContact : IData
{
    protected IndmConfigurationSystemContact()
    {
        GedmGlobalId = string.Empty;
    }
    
    public GedmLocalReference? SystemContact { get; set; }

    /// <summary>
    /// JsonIgnore keeps the global id out of serialized JSON.
    /// </summary>
    [JsonIgnore]
    public string GedmGlobalId { get; set; }
    
    [ExportIgnore]
    [CompareIgnore]
    public string? SystemContactId { get; set; }
    
    [NavigationIgnore]
    [JsonProperty("id")]
    public string Id { get; set; } = null!;
    
    [ExportIgnore]
    [CompareIgnore]
    [NavigationIgnore]
    [JsonProperty("version")]
    public byte[] Version { get; set; } = null!;
    
    [ExportIgnore]
    [CompareIgnore]
    [NavigationIgnore]
    [JsonProperty("createdAt")]
    public DateTimeOffset? CreatedAt { get; set; }
    
    [ExportIgnore]
    [CompareIgnore]
    [JsonProperty("updatedAt")]
    public DateTimeOffset? UpdatedAt { get; set; }
    
    /// <summary>
    /// Of the metadata fields, this is the only one that is not marked CompareIgnore.
    /// </summary>
    [ExportIgnore]
    [JsonProperty("deleted")]
    public bool Deleted { get; set; }
}
