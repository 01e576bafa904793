/*
 * Flat read model of one coworker's resource allocation on an order item. It combines order, item,
 * allocation, employee and contact ids with display fields such as employee names, item name,
 * order reference and allocation start. It implements IData with lowercase JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.View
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
        /// The non-nullable status enum is read through the domain NullableStringToEnumConverter,
        /// not the StringEnumConverter used in CoworkerAttachmentView.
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
        /// The start is nullable, so an allocation without a start is carried as null rather than a
        /// default DateTimeOffset.
        /// </summary>
        public DateTimeOffset? ResourceAllocationStart { get; set; }

        #region IData

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "version")]
        public byte[] Version { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "deleted")]
        public bool Deleted { get; set; }

        #endregion
    }
}
