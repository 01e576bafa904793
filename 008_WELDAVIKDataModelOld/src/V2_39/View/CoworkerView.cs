/*
 * Flat IData row for one coworker on an order. It holds the order, order item and resource
 * allocation keys, the allocation's status, name and start, and the employee and contact keys with
 * the employee's names. Only the identity fields set JSON names, and the class carries no Schema
 * attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.View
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
        /// Uses the project's NullableStringToEnumConverter rather than StringEnumConverter, on a
        /// property that is not itself nullable.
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
        /// Nullable, so a row can have no start time, unlike the value-typed status above.
        /// </summary>
        public DateTimeOffset? ResourceAllocationStart { get; set; }

        #region GedmIdentifiableEntity

        /// <summary>
        /// Serialized under the JSON name "id"; the other identity fields below also map to
        /// lower-case names.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "version")]
        public byte[] Version { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "deleted")]
        public bool Deleted { get; set; }

        #endregion GedmIdentifiableEntity
    }
}
