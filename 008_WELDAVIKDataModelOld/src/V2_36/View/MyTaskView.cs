/*
 * Flat, client-synchronized task row that merges an order item with its order, its operation type,
 * the system and its location address, and contact details. It also carries per-employee fields
 * such as read state, status, sequence, and scheduled start and end.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_36.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class MyTaskView : IData
    {
        public Boolean IsService { get; set; }
        public Boolean IsRead { get; set; }
        public String InternalNote { get; set; }
        public String EmployeeId { get; set; }
        /// <summary>
        /// Status and Priority have no JsonConverter, so under Newtonsoft's default settings they
        /// are written as numbers. CoworkerAttachmentView, by contrast, writes its enums as names.
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }
        /// <summary>
        /// Sequence, Start and End are nullable, so an unscheduled or unordered task can carry null
        /// here. The Boolean flags default to false.
        /// </summary>
        public int? Sequence { get; set; }
        public DateTimeOffset? Start { get; set; }
        public DateTimeOffset? End { get; set; }
        public Boolean IsFixed { get; set; }
        public String OrderItemId { get; set; }
        public String OrderItemName { get; set; }
        public String OrderItemReference { get; set; }
        public String OrderItemNote { get; set; }
        public IndmPriority Priority { get; set; }
        public String OrderItemSpecSerNo { get; set; }
        public String OperationTypeId { get; set; }
        public String OperationTypeColor { get; set; }
        public String OperationTypeName { get; set; }
        public String OrderId { get; set; }
        public String OrderName { get; set; }
        public String OrderReference { get; set; }
        public String OrderReferenceOrder { get; set; }
        public Boolean IsUnplannedTask { get; set; }
        public String SystemId { get; set; }
        public String ContactId { get; set; }
        public String SystemName { get; set; }
        public String SystemReference { get; set; }
        public String SystemSerialNumber { get; set; }
        public String SystemLocationId { get; set; }
        public String SystemStreet { get; set; }
        public String SystemCity { get; set; }
        public String SystemPostCode { get; set; }
        public String ContactFullName { get; set; }
        public String ContactCompany { get; set; }
        public String ContactStreet { get; set; }
        public String ContactCity { get; set; }
        public String ContactPostCode { get; set; }

        /// <summary>
        /// The trailing id, version, createdAt, updatedAt and deleted fields use the same
        /// lower-camel-case JSON names as the other views, and Version is written as base64.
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
    }
}
