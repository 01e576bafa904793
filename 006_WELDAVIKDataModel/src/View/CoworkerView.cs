/*
 * Flat row that describes one coworker's resource allocation on an order item. It holds the ids of
 * the order, item, allocation, employee and contact, along with names, a reference, the allocation
 * status and an optional start time. Like the other views, it is marked for client synchronization
 * only and carries the IData fields under lowercase JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Converters;

namespace WELDAVIK.DataModel.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerView : IData
    {
        public string OrderId { get; set; }
        public string OrderItemId { get; set; }
        public string ResourceAllocationId { get; set; }
        /// <summary>
        /// Unlike the enums in the attachment view, this status passes through the project's
        /// NullableStringToEnumConverter, while the property itself is a non-nullable enum.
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
        /// Only the start is nullable, so a row without a start time deserializes to null rather
        /// than to a default date.
        /// </summary>
        public DateTimeOffset? ResourceAllocationStart { get; set; }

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
