using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using System;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.View
{
    /// <summary>
    /// Flat read model of a coworker assigned to an order item. It is only synchronized to clients
    /// and is excluded from mapping.
    /// </summary>
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerView : IData
    {
        #region Attributes

        /// <summary>
        /// Order id
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// OrderItem id
        /// </summary>
        public string OrderItemId { get; set; }

        /// <summary>
        /// Reference to ResourceAllocation (Employee) participating in appointment  
        /// </summary>
        public string ResourceAllocationId { get; set; }

        /// <summary>
        /// Status of coordination which is different from order state
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus ResourceAllocationStatus { get; set; }

        /// <summary>
        /// Employee id
        /// </summary>
        public string EmployeeId { get; set; }

        /// <summary>
        /// User id
        /// </summary>
        public string ContactId { get; set; }

        /// <summary>
        /// Order element name
        /// </summary>
        public string OrderItemName { get; set; }

        /// <summary>
        /// Order element reference
        /// </summary>
        public string OrderReference { get; set; }

        /// <summary>
        /// Employee first name
        /// </summary>
        public string EmployeeFirstName { get; set; }

        /// <summary>
        /// Employee last name
        /// </summary>
        public string EmployeeLastName { get; set; }

        /// <summary>
        /// ResourceAllocation (Employee) participating in appointment  
        /// </summary>
        public string ResourceAllocationName { get; set; }

        /// <summary>
        /// ResourceAllocation (Employee) start date 
        /// </summary>
        public DateTimeOffset? ResourceAllocationStart { get; set; }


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
