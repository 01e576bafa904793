namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents an EXF local status reference data model.
    /// </summary>
    [Schema("Gedm")]
    [Single]
    public class GedmLocalStatusReference : ILocalReference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmLocalStatusReference"/> class.
        /// </summary>
        public GedmLocalStatusReference()
        {
            // Same defaults as the local reference, plus GedmStatusType.
            this.GedmEntityType = string.Empty;
            this.GedmLocalId = string.Empty;
            this.GedmGlobalId = string.Empty;
            // The status type starts empty, not null, so a reference created without a status
            // still has a string to compare against.
            this.GedmStatusType = string.Empty;
        }

        /// <summary>
        /// Gets or sets the entity type.
        /// </summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// Gets or sets the local identifier.
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// Gets or sets the global identifier.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Gets or sets the id of the object status.
        /// </summary>
        public string GedmStatusType { get; set; }

        /// <summary>
        /// Gets or sets the data identifier.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the data version.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// Gets or sets the data creation.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public System.DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the data last change.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public System.DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets the data deletion.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
