/*
 * Flat, client-synchronized view row describing one attachment on an order item. It carries the
 * file location plus the creator, employee and resource-allocation ids.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_36.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
	public class CoworkerAttachmentView : IData
	{
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
		public String AttachmentId { get; set; }
		public string AttachmentFileURI { get; set; }
		/// <summary>
		/// StringEnumConverter serializes AttachmentType, and further down AttachmentUsageType, by
		/// name instead of by numeric value.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmAttachmentType AttachmentType { get; set; }
		public String CreatorId { get; set; }
		public String EmployeeId { get; set; }
		public String ResourceAllocationId { get; set; }
        public String AttachmentName { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmAttachmentUsageType AttachmentUsageType { get; set; }
		[JsonProperty("id")]
		public string Id { get; set; }
		/// <summary>
		/// Newtonsoft writes Version as base64. The id, version, createdAt, updatedAt and deleted
		/// names match the other view rows.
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
}
