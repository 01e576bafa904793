namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents an EXF local reference data model.
    /// </summary>
    [Schema("Gedm")]
    [Single]
    public class GedmLocalReference : ILocalReference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmLocalReference"/> class.
        /// </summary>
        public GedmLocalReference()
        {
            // All three identifier strings start empty, not null. This keeps string comparisons on
            // a new reference free of null checks.
            this.GedmEntityType = string.Empty;
            this.GedmGlobalId = string.Empty;
            // GedmLocalId is serialized, while GedmGlobalId is JsonIgnore and stays empty after
            // deserialization unless it is set in code.
            this.GedmLocalId = string.Empty;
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
