/*
 * Flat, client-synchronized view row that combines an order item's resource allocation, its status
 * and start time, the assigned employee's name and the order reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_36.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
	public class CoworkerView : IData
	{
        public String OrderId { get; set; }
        public String OrderItemId { get; set; }
		public String ResourceAllocationId { get; set; }
		/// <summary>
		/// Unlike the other views, this status uses NullableStringToEnumConverter, even though the
		/// property itself is a non-nullable enum.
		/// </summary>
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus ResourceAllocationStatus { get; set; }
		public String EmployeeId { get; set; }
        public String ContactId { get; set; }
        public String OrderItemName { get; set; }
        public String OrderReference { get; set; }
        public String EmployeeFirstName { get; set; }
        public String EmployeeLastName { get; set; }
        public String ResourceAllocationName { get; set; }
        /// <summary>
        /// The start is nullable, so a missing or null value stays null instead of becoming
        /// DateTimeOffset's minimum.
        /// </summary>
        public DateTimeOffset? ResourceAllocationStart { get; set; }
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
