/*
 * Flat record that brings together order, order item, attachment, employee and resource-allocation
 * ids with the attachment's name, URI and two enum kinds, which JSON writes by name. It implements
 * IData with an id, a version, timestamps and a deleted flag, each under a lowercase JSON name.
 */
namespace WELDAVIK.DataModel.Old.V2_32.View;

using System;
using Domain.Attributes;
using Domain.Interfaces;
using Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[MappingIgnore]
[Single]
[ClientSynchronizationOnly]
public class CoworkerAttachmentView : IData
{
    public string OrderId { get; set; }
    public string OrderItemId { get; set; }
    public string AttachmentId { get; set; }

    /// <summary>
    /// The URI is a plain string, and nothing here checks its form.
    /// </summary>
    public string AttachmentFileURI { get; set; }

    /// <summary>
    /// StringEnumConverter writes the enum member's name instead of its number and reads it back by
    /// that name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public IndmAttachmentType AttachmentType { get; set; }

    public string CreatorId { get; set; }

    public string EmployeeId { get; set; }

    public string ResourceAllocationId { get; set; }

    public string AttachmentName { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmAttachmentUsageType AttachmentUsageType { get; set; }

    [JsonProperty("id")]
    public string Id { get; set; }

    /// <summary>
    /// Unlike UserCalendar, none of the bookkeeping fields here carries an ignore attribute.
    /// </summary>
    [JsonProperty("version")]
    public byte[] Version { get; set; }

    [JsonProperty("createdAt")]
    public DateTimeOffset? CreatedAt { get; set; }

    [JsonProperty("updatedAt")]
    public DateTimeOffset? UpdatedAt { get; set; }

    [JsonProperty("deleted")]
    public bool Deleted { get; set; }
}
