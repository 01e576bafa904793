/*
 * Flat, client-synchronized view of one attachment on an order item, joined with the creator,
 * employee and resource allocation it belongs to. It is marked single and ignored by mapping. It
 * ends with the same lowercase id, version, createdAt, updatedAt and deleted JSON fields as the
 * other IData records here.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.View
{
    [ClientSynchronizationOnly]
    [Single]
    [MappingIgnore]
    public class CoworkerAttachmentView : IData
    {
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
        public string AttachmentId { get; set; }
        public string AttachmentFileURI { get; set; }
        /// <summary>
        /// Both enum properties are written to JSON as member names through StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))] public IndmAttachmentType AttachmentType { get; set; }
        public string CreatorId { get; set; }
        public string EmployeeId { get; set; }
        public string ResourceAllocationId { get; set; }
        public string AttachmentName { get; set; }
        [JsonConverter(typeof(StringEnumConverter))] public IndmAttachmentUsageType AttachmentUsageType { get; set; }
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("version")] public byte[] Version { get; set; }
        [JsonProperty("createdAt")] public DateTimeOffset? CreatedAt { get; set; }
        [JsonProperty("updatedAt")] public DateTimeOffset? UpdatedAt { get; set; }
        [JsonProperty("deleted")] public bool Deleted { get; set; }
    }
}
