/*
 * Flat IData row that joins an attachment to its order, order item, creator, employee and resource
 * allocation. Link and name fields serialize under their C# names, the identity fields under
 * lower-case names, and both enums as member names. The class has MappingIgnore, Single and
 * ClientSynchronizationOnly but, unlike UserCalendar, no Schema attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.View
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

        /// <summary>
        /// StringEnumConverter writes the member name, so the JSON holds text rather than the
        /// enum's number; AttachmentUsageType below is written the same way.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType AttachmentType { get; set; }

        public string CreatorId { get; set; }
        public string EmployeeId { get; set; }
        public string ResourceAllocationId { get; set; }
        public string AttachmentName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType AttachmentUsageType { get; set; }

        #region GedmIdentifiableEntity

        /// <summary>
        /// Unlike in UserCalendar, these identity fields carry no ignore attributes; only their
        /// JSON names are set.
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
