namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using System;
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents the EXF localized data data model.
    /// </summary>
    [Schema("Gedm")]
    public class GedmLocalizedData : IData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmLocalizedData"/> class.
        /// </summary>
        public GedmLocalizedData()
        {
            // The language and the value start as empty strings, so a new entry is never null for
            // either.
            this.GedmLanguageId = string.Empty;
            // Unlike the reference types, this class puts no export, compare or navigation ignore
            // attributes on Version, CreatedAt or UpdatedAt, so those fields take part in those
            // passes.
            this.GedmValue = string.Empty;
        }

        /// <summary>
        /// Gets or sets the language identifier.
        /// </summary>
        public string GedmLanguageId { get; set; }

        /// <summary>
        /// Gets or sets the localized value.
        /// </summary>
        public string GedmValue { get; set; }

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
        public byte[] Version { get; set; }

        /// <summary>
        /// Gets or sets the data creation.
        /// </summary>
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the data last change.
        /// </summary>
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets the data deletion.
        /// </summary>
        public bool Deleted { get; set; }
    }
}
