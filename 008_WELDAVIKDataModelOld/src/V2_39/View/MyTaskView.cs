/*
 * Flat IData row describing one task for an employee: its flags, ordering and time window, its
 * order item and order, the operation type, and the system and contact it concerns, with their
 * addresses. It holds only primitives, enums and strings, with no navigation objects, so related
 * data is copied in as fields. Only the identity fields set JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.View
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
        public string ManagerId { get; set; }
        /// <summary>
        /// No converter is set here, so Newtonsoft writes Status and Priority as numeric values,
        /// unlike the enums written by name in CoworkerAttachmentView.
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }
        /// <summary>
        /// Sequence, Start and End are nullable, so a task can lack a position in the order or a
        /// time window.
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
        public string OrderItemSpecSerNo { get; set; }
        public string OperationTypeId { get; set; }
        public string OperationTypeColor { get; set; }
        public string OperationTypeName { get; set; }
        public string OrderId { get; set; }
        public string OrderName { get; set; }
        public string OrderReference { get; set; }
        public string OrderReferenceOrder { get; set; }
        public bool IsUnplannedTask { get; set; }

        /// <summary>
        /// SystemId, ContactId and SystemLocationId are the only keys in this block; the name,
        /// street, city and post code fields are copied values.
        /// </summary>
        public string SystemId { get; set; }
        public string ContactId { get; set; }
        public string SystemName { get; set; }
        public string SystemReference { get; set; }
        public string SystemSerialNumber { get; set; }
        public string SystemLocationId { get; set; }
        public string SystemStreet { get; set; }
        public string SystemCity { get; set; }
        public string SystemPostCode { get; set; }
        public string ContactFullName { get; set; }
        public string ContactCompany { get; set; }
        public string ContactStreet { get; set; }
        public string ContactCity { get; set; }
        public string ContactPostCode { get; set; }

        #region GedmIdentifiableEntity

        /// <summary>
        /// The identity fields map to lower-case JSON names, as in the other views.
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
