/*
 * Abstract base for Gedm business objects. It holds association type, entity type, local and
 * global ids, name, role, operation kind, passive status, an internal sequence number and external
 * and internal client and tenant ids, plus the common identifier, version, timestamp and Deleted
 * fields. GedmOrder, GedmResource and GedmProcess derive from it, so these fields reach the
 * service request, its header, items and attachments.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

public abstract class GedmObject : IGedmObject, IData, IDataIdentifier
{
    /// <summary>
    /// Both enums start as NotSet and five strings as empty; GedmAttributeClass, GedmGlobalId,
    /// GedmObjectRole and the four client and tenant ids stay null until assigned.
    /// </summary>
    protected GedmObject()
    {
        GedmAssociationType = GedmAssociationType.NotSet;
        GedmEntityType = string.Empty;
        GedmLocalId = string.Empty;
        GedmName = string.Empty;
        GedmOperation = GedmDataOperationKind.NotSet;
        GedmPassiveStatus = string.Empty;
        GedmSequenceNumberInternal = string.Empty;
    }

    /// <summary>
    /// StringEnumConverter makes Newtonsoft write and read this enum by member name instead of its
    /// numeric value.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public GedmAssociationType GedmAssociationType { get; set; }

    public string GedmAttributeClass { get; set; }

    public string GedmEntityType { get; set; }

    public string GedmGlobalId { get; set; }

    public string GedmLocalId { get; set; }

    public string GedmName { get; set; }

    public string GedmObjectRole { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public GedmDataOperationKind GedmOperation { get; set; }

    public string GedmPassiveStatus { get; set; }

    public string GedmSequenceNumberInternal { get; set; }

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

    /// <summary>
    /// Defaults to false and, like the four client and tenant ids below, has no JSON or ignore
    /// attributes.
    /// </summary>
    public bool IndmInValidRecord { get; set; }
    public string GedmClientIdExternal { get; set; }
    public string GedmClientTenantIdExternal { get; set; }
    public string GedmClientIdInternal { get; set; }
    public string GedmClientTenantIdInternal { get; set; }
}
