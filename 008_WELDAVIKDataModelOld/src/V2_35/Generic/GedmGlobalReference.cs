namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using System;
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents an EXF global reference data model.
    /// </summary>
    [Schema("Gedm")]
    public class GedmGlobalReference : IData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmGlobalReference"/> class.
        /// </summary>
        public GedmGlobalReference()
        {
            // Both values start empty rather than null. GedmGlobalId is JsonIgnore, so it never
            // comes from JSON and stays empty unless it is set in code.
            this.GedmEntityType = string.Empty;
            // Id, Version and the timestamps are left null.
            this.GedmGlobalId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the entity type.
        /// </summary>
        public string GedmEntityType { get; set; }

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
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the data last change.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets the data deletion.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
