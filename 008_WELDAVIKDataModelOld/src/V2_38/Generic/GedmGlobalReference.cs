/*
 * Gedm-schema reference that points at another entity by entity type and global id, and also
 * carries the identifier, version, timestamp and Deleted fields of IDataIdentifier and IData.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
public class GedmGlobalReference : IDataIdentifier, IData
{
    /// <summary>
    /// Both reference strings start as empty strings rather than null; Id, Version and the
    /// timestamps stay null and Deleted false until assigned.
    /// </summary>
    public GedmGlobalReference()
    {
        GedmEntityType = string.Empty;
        GedmGlobalId = string.Empty;
    }

    public string GedmEntityType { get; set; }

    public string GedmGlobalId { get; set; }

    /// <summary>
    /// Newtonsoft reads and writes this property under the lowercase JSON name "id".
    /// </summary>
    [NavigationIgnore(true)]
    [JsonProperty("id")]
    [ExportIgnore(true)]
    public string Id { get; set; }

    [ExportIgnore(true)]
    [CompareIgnore]
    [NavigationIgnore(true)]
    public byte[] Version { get; set; }

    [ExportIgnore(true)]
    [CompareIgnore]
    [NavigationIgnore(true)]
    public DateTimeOffset? CreatedAt { get; set; }

    [ExportIgnore(true)]
    [CompareIgnore]
    public DateTimeOffset? UpdatedAt { get; set; }

    [ExportIgnore(true)]
    public bool Deleted { get; set; }
}
