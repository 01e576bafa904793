/*
 * Flat task row that gathers what a task list shows for one order item: read, fixed, service and
 * unplanned flags, status, priority, sequence, start and end, the order and its operation type,
 * the system with its address, and the contact with theirs. It links to the employee and the
 * manager by id only. It is marked for client synchronization only and carries the IData fields
 * under lowercase JSON names.
 */
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.View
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
        /// Status and Priority carry no JsonConverter here, so unless serializer settings add one,
        /// Newtonsoft writes them as numbers, unlike the enums in the other views.
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }
        /// <summary>
        /// Sequence, Start and End are nullable, so a task may have no position and no times; the
        /// bool flags stay false when they are absent from the JSON.
        /// </summary>
        public int? Sequence { get; set; }
        public DateTimeOffset? Start { get; set; }
        public DateTimeOffset? End { get; set; }
        public bool IsFixed { get; set; }
        public string OrderItemId { get; set; }
        public string OrderItemName { get; set; }
        public string OrderItemReference { get; set; }
        public string OrderItemNote { get; set; }
        public Enums.Confirmation.IndmPriority Priority { get; set; }
        public string OrderItemSpecSerNo { get; set; }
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
        public string SystemLocationId { get; set; }
        /// <summary>
        /// The address appears twice, once for the system's location and once for the contact, each
        /// as separate street, city and post code strings.
        /// </summary>
        public string SystemStreet { get; set; }
        public string SystemCity { get; set; }
        public string SystemPostCode { get; set; }
        public string ContactFullName { get; set; }
        public string ContactCompany { get; set; }
        public string ContactStreet { get; set; }
        public string ContactCity { get; set; }
        public string ContactPostCode { get; set; }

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
