/*
 * Flat, client-synchronized row describing one attachment of an order item. It holds ids of the
 * order, item, creator, employee and resource allocation, the file URI and name, and two enums
 * serialized as their names. The five members at the end carry fixed camel-case JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_33.View
{
    [MappingIgnore, Single, ClientSynchronizationOnly]
    public class CoworkerAttachmentView : IData
    {
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
        public string AttachmentId { get; set; }
        public string AttachmentFileURI { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType AttachmentType { get; set; }
        public string CreatorId { get; set; }
        public string EmployeeId { get; set; }
        public string ResourceAllocationId { get; set; }
        public string AttachmentName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType AttachmentUsageType { get; set; }

        [JsonProperty("id")] public string Id { get; set; }
        /// <summary>
        /// Newtonsoft writes a byte array such as Version as a base64 string.
        /// </summary>
        [JsonProperty("version")] public byte[] Version { get; set; }
        [JsonProperty("createdAt")] public DateTimeOffset? CreatedAt { get; set; }
        [JsonProperty("updatedAt")] public DateTimeOffset? UpdatedAt { get; set; }
        [JsonProperty("deleted")] public bool Deleted { get; set; }
    }
}
