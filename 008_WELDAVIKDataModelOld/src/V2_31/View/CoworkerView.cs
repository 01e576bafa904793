/*
 * Flat, client-synchronized view of a coworker's resource allocation on an order item. It carries
 * order, item, employee and contact ids together with display names and the allocation start. It
 * has the same lowercase bookkeeping JSON fields as the other IData views.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.View
{
    [ClientSynchronizationOnly]
    [Single]
    [MappingIgnore]
    public class CoworkerView : IData
    {
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
        public string ResourceAllocationId { get; set; }
        /// <summary>
        /// Uses the project's NullableStringToEnumConverter instead of StringEnumConverter, even
        /// though the property itself is a non-nullable enum.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus ResourceAllocationStatus { get; set; }
        public string EmployeeId { get; set; }
        public string ContactId { get; set; }
        public string OrderItemName { get; set; }
        public string OrderReference { get; set; }
        public string EmployeeFirstName { get; set; }
        public string EmployeeLastName { get; set; }
        public string ResourceAllocationName { get; set; }
        /// <summary>
        /// Unlike the status, this is nullable, so a missing start stays null.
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
