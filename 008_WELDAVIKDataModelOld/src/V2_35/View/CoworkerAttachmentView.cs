/*
 * Flat read model that joins an attachment with the order, order item, resource allocation,
 * creator and employee it belongs to. It carries their ids plus the file URI, name, type and usage
 * type. StringEnumConverter writes both enums as names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.View
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerAttachmentView : IData
    {
        public string OrderId { get; set; }

        public string OrderItemId { get; set; }

        public string AttachmentId { get; set; }

        public string AttachmentFileURI { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType AttachmentType { get; set; }

        public string CreatorId { get; set; }

        public string EmployeeId { get; set; }

        public string ResourceAllocationId { get; set; }

        public string AttachmentName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType AttachmentUsageType { get; set; }

        #region IData

        /// <summary>
        /// These IData members carry only JsonProperty for lowercase names, with none of the ignore
        /// attributes used on UserCalendar.
        /// </summary>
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
