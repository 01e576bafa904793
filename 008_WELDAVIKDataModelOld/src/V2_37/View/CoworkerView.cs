/*
 * Flat record for a resource allocation on an order item. It holds ids for the order, item,
 * allocation, employee and contact, along with display names and the allocation start. It has no
 * logic, and the allocation status goes through NullableStringToEnumConverter rather than the
 * StringEnumConverter used elsewhere in these views.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using System;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.View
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
        /// The target type is non-nullable, so this property never holds null, and an instance
        /// built without deserializing starts at the enum's zero value.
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
        /// Nullable, so a JSON null leaves it null instead of DateTimeOffset.MinValue.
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
