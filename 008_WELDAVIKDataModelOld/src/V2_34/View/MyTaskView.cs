/*
 * Flat, client-synchronized row that joins a coworker assignment with its order item, operation
 * type, order, system and contact, each group in its own region. It is ignored by mapping and has
 * no logic of its own. Unlike the enum fields of the other views, Status and Priority carry no
 * JSON converter attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_34.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class MyTaskView : IData
    {
        #region Coworker

        public bool IsService { get; set; }

        public bool IsRead { get; set; }

        public string InternalNote { get; set; }

        public string EmployeeId { get; set; }

        public IndmConfirmationStatus Status { get; set; }

        /// <summary>
        /// Nullable, so a missing sequence stays null instead of becoming zero.
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// Start and End are both nullable, so absent times are written as null.
        /// </summary>
        public DateTimeOffset? Start { get; set; }

        public DateTimeOffset? End { get; set; }

        public bool IsFixed { get; set; }

        #endregion

        #region OrderItem

        public string OrderItemId { get; set; }

        public string OrderItemName { get; set; }

        public string OrderItemReference { get; set; }

        public string OrderItemNote { get; set; }

        public IndmPriority Priority { get; set; }

        #endregion

        #region OperationType

        public string OperationTypeId { get; set; }

        public string OperationTypeColor { get; set; }

        public string OperationTypeName { get; set; }

        #endregion

        #region Order

        public string OrderId { get; set; }

        public string OrderName { get; set; }

        public string OrderReference { get; set; }

        public bool IsUnplannedTask { get; set; }

        #endregion

        #region System

        public string SystemId { get; set; }

        /// <summary>
        /// ContactId sits in the System region, while the contact's name and company sit in the
        /// Contact region.
        /// </summary>
        public string ContactId { get; set; }

        public string SystemName { get; set; }

        public string SystemReference { get; set; }

        public string SystemSerialNumber { get; set; }

        /// <summary>
        /// Location id alongside the street, city and post code held directly on the row.
        /// </summary>
        public string SystemLocationId { get; set; }

        public string SystemStreet { get; set; }

        public string SystemCity { get; set; }

        public string SystemPostCode { get; set; }

        #endregion

        #region Contact

        public string ContactFullName { get; set; }

        public string ContactCompany { get; set; }

        #endregion

        #region IData

        /// <summary>
        /// Lowercase JSON names, matching the IData members of the other views.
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
