using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_34.View
{
    /// <summary>
    /// Read-only row for client sync that joins order, order item, resource allocation and employee
    /// data for each coworker.
    /// </summary>
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerView : IData
    {
        /// <summary>
        /// This is the id of the work order that this item is scheduled for
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// This is the id of the work order item that this particular item is scheduled for
        /// </summary>
        public string OrderItemId { get; set; }

        /// <summary>
        /// This is the id of the resource allocated for this working item
        /// </summary>
        public string ResourceAllocationId { get; set; }

        /// <summary>
        /// Uses the nullable converter, so a null or missing status in JSON can still be read into
        /// this non-nullable enum.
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
        /// Null when the allocation has no start time.
        /// </summary>
        public DateTimeOffset? ResourceAllocationStart { get; set; }

        #region IData

        /// <summary>
        /// The IData fields keep fixed lowercase JSON names, independent of the property names.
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

        #endregion
    }
}
