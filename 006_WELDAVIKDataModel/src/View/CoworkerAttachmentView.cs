/*
 * Flat row that puts an attachment's file URI, name, type and usage type beside the ids of its
 * order, order item, resource allocation, employee and creator. It is marked for client
 * synchronization only. It carries the IData fields, and none of them is marked to be ignored in
 * export, comparison or navigation.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerAttachmentView : IData
    {
        /// <summary>
        /// Every link in this row is a plain string id, with no navigation object behind it.
        /// </summary>
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
        public string AttachmentId { get; set; }
        public string AttachmentFileURI { get; set; }
        /// <summary>
        /// Both enum fields are written to JSON as member names rather than numbers.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Enums.Confirmation.IndmAttachmentType AttachmentType { get; set; }
        public string CreatorId { get; set; }
        public string EmployeeId { get; set; }
        public string ResourceAllocationId { get; set; }
        public string AttachmentName { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Enums.Confirmation.IndmAttachmentUsageType AttachmentUsageType { get; set; }
        
        //********************
        // IData members
        //********************
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
        [Newtonsoft.Json.JsonProperty("version")]
        public byte[] Version { get; set; }
        [Newtonsoft.Json.JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }
        [Newtonsoft.Json.JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }
        [Newtonsoft.Json.JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
