using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using System;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.View
{
    /// <summary>
    /// Flat read model of a task shown to an employee, combining order item, order, system location
    /// and contact data for the client.
    /// </summary>
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class MyTaskView : IData
    {
        #region Attributes

        /// <summary>
        /// Service request
        /// </summary>
        public bool IsService { get; set; }

        /// <summary>
        /// Task is read by employee
        /// </summary>
        public bool IsRead { get; set; }

        /// <summary>
        /// Internal note
        /// </summary>
        public string InternalNote { get; set; }

        /// <summary>
        /// Employee id
        /// </summary>
        public string EmployeeId { get; set; }

        /// <summary>
        /// Employee manager id
        /// </summary>
        public string ManagerId { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }

        /// <summary>
        /// Task sequence number
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// Start TimeStamp
        /// </summary>
        public DateTimeOffset? Start { get; set; }

        /// <summary>
        /// End TimeStamp
        /// </summary>
        public DateTimeOffset? End { get; set; }

        /// <summary>
        /// Task is fixed / flat
        /// </summary>
        public bool IsFixed { get; set; }

        /// <summary>
        /// OrderItem id
        /// </summary>
        public string OrderItemId { get; set; }

        /// <summary>
        /// OrderItem name
        /// </summary>
        public string OrderItemName { get; set; }

        /// <summary>
        /// OrderItem reference
        /// </summary>
        public string OrderItemReference { get; set; }

        /// <summary>
        /// OrderItem notice
        /// </summary>
        public string OrderItemNote { get; set; }

        /// <summary>
        /// Priority
        /// </summary>
        public IndmPriority Priority { get; set; }

        /// <summary>
        /// OrderItem specification serial number 
        /// </summary>
        public string OrderItemSpecSerNo { get; set; }

        /// <summary>
        /// Operation type id
        /// </summary>
        public string OperationTypeId { get; set; }

        /// <summary>
        /// OperationType color
        /// </summary>
        public string OperationTypeColor { get; set; }

        /// <summary>
        /// OperationType name
        /// </summary>
        public string OperationTypeName { get; set; }

        /// <summary>
        /// Order id
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// Order name
        /// </summary>
        public string OrderName { get; set; }

        /// <summary>
        /// Order Reference
        /// </summary>
        public string OrderReference { get; set; }

        /// <summary>
        /// Order reference from reference order
        /// </summary>
        public string OrderReferenceOrder { get; set; }

        /// <summary>
        /// Is task part of unplanned or separated task
        /// </summary>
        public bool IsUnplannedTask { get; set; }

        /// <summary>
        /// OrderItem system id
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// OrderItem contact id
        /// </summary>
        public string ContactId { get; set; }

        /// <summary>
        /// OrderItem system name
        /// </summary>
        public string SystemName { get; set; }

        /// <summary>
        /// OrderItem system reference
        /// </summary>
        public string SystemReference { get; set; }

        /// <summary>
        /// OrderItem system serial number
        /// </summary>
        public string SystemSerialNumber { get; set; }

        /// <summary>
        /// OrderItem system location id
        /// </summary>
        public string SystemLocationId { get; set; }

        /// <summary>
        /// OrderItem system location street
        /// </summary>
        public string SystemStreet { get; set; }

        /// <summary>
        /// OrderItem system location city
        /// </summary>
        public string SystemCity { get; set; }

        /// <summary>
        /// OrderItem system location post code
        /// </summary>
        public string SystemPostCode { get; set; }

        /// <summary>
        /// Order contact full name
        /// </summary>
        public string ContactFullName { get; set; }

        /// <summary>
        /// Order contactc company
        /// </summary>
        public string ContactCompany { get; set; }

        /// <summary>
        /// Order contact street
        /// </summary>
        public string ContactStreet { get; set; }

        /// <summary>
        /// Order contact city
        /// </summary>
        public string ContactCity { get; set; }

        /// <summary>
        /// Order contact post code
        /// </summary>
        public string ContactPostCode { get; set; }


        /// <summary>
        /// Unique identifier of an object
        /// </summary>
        [JsonProperty("id")]
        public string Id { get;set; }

        /// <summary>
        /// Version of an object
        /// </summary>
        [JsonProperty("version")]
        public byte[] Version { get;set; }

        /// <summary>
        /// Date and time of created object
        /// </summary>
        [JsonProperty("createdAt")]
        public System.DateTimeOffset? CreatedAt { get;set; }

        /// <summary>
        /// Date and time of last object update
        /// </summary>
        [JsonProperty("updatedAt")]
        public System.DateTimeOffset? UpdatedAt { get;set; }

        /// <summary>
        /// Mark if object is removed
        /// </summary>
        [JsonProperty("deleted")]
        public bool Deleted { get;set; }

        #endregion

        #region Constructors


        #endregion
    }
}
