/*
 * Flat record for one task that combines its own flags, note, status, sequence and time window
 * with copied fields from its order item, operation type, order, system and contact. All links are
 * string ids, and there is no logic or navigation rule. Status and Priority have no JsonConverter
 * attribute, unlike the enums in the other views.
 */
using System;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.View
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
        /// Without a converter and under default Newtonsoft settings, this enum travels as its
        /// underlying integer, so reordering or renumbering IndmConfirmationStatus members changes
        /// what stored JSON means.
        /// </summary>
        public IndmConfirmationStatus Status { get; set; }
        /// <summary>
        /// Sequence, Start and End are nullable, so a null or missing field leaves them null
        /// instead of 0 or DateTimeOffset.MinValue. Sorting and range checks need to place those
        /// nulls explicitly.
        /// </summary>
        public int? Sequence { get; set; }
        public DateTimeOffset? Start { get; set; }
        public DateTimeOffset? End { get; set; }
        public bool IsFixed { get; set; }
        public string OrderItemId { get; set; }
        public string OrderItemName { get; set; }
        public string OrderItemReference { get; set; }
        public string OrderItemNote { get; set; }
        /// <summary>
        /// Priority also has no converter, so it serializes numerically just as Status does.
        /// </summary>
        public IndmPriority Priority { get; set; }
        public string OrderItemSpecSerNo { get; set; }
        public string OperationTypeId { get; set; }
        public string OperationTypeColor { get; set; }
        public string OperationTypeName { get; set; }
        public string OrderId { get; set; }
        public string OrderName { get; set; }
        public string OrderReference { get; set; }
        public string OrderReferenceOrder { get; set; }

        /// <summary>
        /// Like IsService, IsRead and IsFixed, this bool reads as false when the field is absent.
        /// </summary>
        public bool IsUnplannedTask { get; set; }

        /// <summary>
        /// The System and Contact fields are plain strings with no navigation properties, so
        /// nothing here keeps them in step with the records they describe.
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






        /// <summary>
        /// These five metadata properties use the same fixed JSON names as the other views.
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
