/*
 * Gedm-schema reference, marked Single, that identifies an entity by type, local id and global id;
 * apart from the local id it has the same fields and attributes as GedmGlobalReference.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
[Single]
public class GedmLocalReference : ILocalReference, IDataIdentifier, IData
{
    /// <summary>
    /// All three reference strings are set to empty, so a new instance holds no null in them; Id,
    /// Version and the timestamps are left null.
    /// </summary>
    public GedmLocalReference()
    {
        GedmEntityType = string.Empty;
        GedmGlobalId = string.Empty;
        GedmLocalId = string.Empty;
    }

    public string GedmEntityType { get; set; }

    public string GedmLocalId { get; set; }

    public string GedmGlobalId { get; set; }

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
