/*
 * Flat read model of one task assigned to an employee. It joins the order item with its order,
 * operation type, system and contact. It holds flags for service, read, fixed and unplanned, plus
 * status, priority, an optional sequence and optional start and end. Display fields follow for the
 * operation type, the system with its location and address, and the contact with its address. It
 * implements IData with lowercase JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class MyTaskView : IData
    {
        public bool IsService { get; set; }

        public bool IsRead { get; set; }

        public string InternalNote { get; set; }

        public string EmployeeId { get; set; }

        /// <summary>
        /// Status and Priority have no JsonConverter attribute, unlike the enums in the other
        /// views. Newtonsoft's default enum handling therefore writes their numeric values unless a
        /// converter is set elsewhere.
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }

        /// <summary>
        /// Sequence, Start and End are nullable, so a task without them carries null instead of 0
        /// or a default DateTimeOffset.
        /// </summary>
        public int? Sequence { get; set; }

        public DateTimeOffset? Start { get; set; }

        public DateTimeOffset? End { get; set; }

        public bool IsFixed { get; set; }

        public string OrderItemId { get; set; }

        public string OrderItemName { get; set; }

        public string OrderItemReference { get; set; }

        public string OrderItemNote { get; set; }

        public IndmPriority Priority { get; set; }

        public string OperationTypeId { get; set; }

        public string OperationTypeColor { get; set; }

        public string OperationTypeName { get; set; }

        public string OrderId { get; set; }

        public string OrderName { get; set; }

        public string OrderReference { get; set; }

        public string OrderReferenceOrder { get; set; }

        public bool IsUnplannedTask { get; set; }

        public string SystemId { get; set; }

        public string ContactId { get; set; }

        public string SystemName { get; set; }

        public string SystemReference { get; set; }

        public string SystemSerialNumber { get; set; }

        /// <summary>
        /// SystemLocationId is the only id among the system address fields; the contact address
        /// fields have no location id.
        /// </summary>
        public string SystemLocationId { get; set; }

        public string SystemStreet { get; set; }

        public string SystemCity { get; set; }

        public string SystemPostCode { get; set; }

        public string ContactFullName { get; set; }

        public string ContactCompany { get; set; }

        public string ContactStreet { get; set; }

        public string ContactCity { get; set; }

        public string ContactPostCode { get; set; }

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
