/*
 * Single, Gedm-schema local reference like GedmLocalReference, with one extra string,
 * GedmStatusType, alongside entity type, local id and global id.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
[Single]
public class GedmLocalStatusReference : ILocalReference, IDataIdentifier, IData
{
    /// <summary>
    /// Every reference string, GedmStatusType included, starts empty; Id, Version and both
    /// timestamps remain null and Deleted false.
    /// </summary>
    public GedmLocalStatusReference()
    {
        GedmEntityType = string.Empty;
        GedmLocalId = string.Empty;
        GedmGlobalId = string.Empty;
        GedmStatusType = string.Empty;
    }

    public string GedmEntityType { get; set; }

    public string GedmLocalId { get; set; }

    public string GedmGlobalId { get; set; }

    public string GedmStatusType { get; set; }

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
