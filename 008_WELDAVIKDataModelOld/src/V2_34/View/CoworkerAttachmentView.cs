/*
 * Flat view row for one attachment, placed in the context of an order, order item, employee and
 * resource allocation. It is ignored by mapping and marked for client synchronization only. The
 * attachment type and usage enums are written by member name, and the IData members take lowercase
 * JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_34.View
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
        /// Written as the enum member name, so renaming a member changes the JSON value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType AttachmentType { get; set; }

        public string CreatorId { get; set; }

        public string EmployeeId { get; set; }

        public string ResourceAllocationId { get; set; }

        public string AttachmentName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType AttachmentUsageType { get; set; }

        #region IData

        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Raw byte array; Newtonsoft.Json writes it as a base64 string.
        /// </summary>
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty("deleted")]
        public bool Deleted { get; set; }

        #endregion
    }
}
