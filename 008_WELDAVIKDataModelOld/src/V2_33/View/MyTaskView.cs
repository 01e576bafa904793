/*
 * Flat, client-synchronized task row for an employee. It combines the order item's schedule,
 * status and priority with its order, operation type, system location and contact. Every value is
 * a plain column, with no navigation objects and no relations to other types.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_33.View
{
    [MappingIgnore, Single, ClientSynchronizationOnly]
    public class MyTaskView : IData
    {
        public bool IsService { get; set; }

        public bool IsRead { get; set; }

        public string InternalNote { get; set; }

        public string EmployeeId { get; set; }

        /// <summary>
        /// Has no JsonConverter, so Newtonsoft writes Status and Priority as their numeric values,
        /// unlike the name strings used by CoworkerView and CoworkerAttachmentView.
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }

        /// <summary>
        /// Sequence, Start and End are nullable and stay null until set, while the bool flags
        /// default to false.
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

        public bool IsUnplannedTask { get; set; }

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
        /// <summary>
        /// Only these five members have fixed camel-case JSON names; the rest follow the
        /// serializer's naming for their C# names.
        /// </summary>
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("version")] public byte[] Version { get; set; }
        [JsonProperty("createdAt")] public DateTimeOffset? CreatedAt { get; set; }
        [JsonProperty("updatedAt")] public DateTimeOffset? UpdatedAt { get; set; }
        [JsonProperty("deleted")] public bool Deleted { get; set; }
    }
}
