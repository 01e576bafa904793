using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.View
{
    /// <summary>
    /// Flat read model of an attachment on a coworker's order. It is only synchronized to clients
    /// and is excluded from mapping.
    /// </summary>
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    public class CoworkerAttachmentView : IData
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
        /// Attachment id
        /// </summary>
        public string AttachmentId { get; set; }

        /// <summary>
        /// File download URL
        /// </summary>
        public string AttachmentFileURI { get; set; }

        /// <summary>
        /// Attachment type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType AttachmentType { get; set; }

        /// <summary>
        /// Attachment creator id
        /// </summary>
        public string CreatorId { get; set; }

        /// <summary>
        /// Employee id
        /// </summary>
        public string EmployeeId { get; set; }

        /// <summary>
        /// User id
        /// </summary>
        public string ResourceAllocationId { get; set; }

        /// <summary>
        /// Attachment name
        /// </summary>
        public string AttachmentName { get; set; }

        /// <summary>
        /// Attachment usage type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType AttachmentUsageType { get; set; }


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
