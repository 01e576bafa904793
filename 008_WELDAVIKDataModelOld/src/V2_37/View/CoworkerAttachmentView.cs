/*
 * Flat record that joins an attachment to its order, order item, resource allocation, employee and
 * creator by string ids, and carries the file URI, name, type and usage type. It holds no logic.
 * Both enums serialize as member names, and the last five properties use fixed JSON names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerAttachmentView : IData
    {
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
        public string AttachmentId { get; set; }
        public string AttachmentFileURI { get; set; }
        /// <summary>
        /// StringEnumConverter writes and reads member names, so renaming an IndmAttachmentType or
        /// IndmAttachmentUsageType member changes the JSON and stops stored values from reading
        /// back.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType AttachmentType { get; set; }
        public string CreatorId { get; set; }
        public string EmployeeId { get; set; }
        public string ResourceAllocationId { get; set; }
        public string AttachmentName { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType AttachmentUsageType { get; set; }

        /// <summary>
        /// Unlike UserCalendar, these metadata fields carry no ExportIgnore, CompareIgnore or
        /// NavigationIgnore markers.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
