using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Generic;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    /// <summary>
    /// Anlagenpartner
    /// </summary>
    [Schema(Schemas.Configuration)]
    public abstract class IndmConfigurationSystemContact : IDataIdentifier, IConfigurationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndmConfigurationSystemContact"/> class.
        /// </summary>
        protected IndmConfigurationSystemContact()
            : base()
        {
            // This class does not derive from GedmResource and so has no base initialization. It
            // repeats the id, version, timestamp and deleted members itself, with their JSON names
            // given explicitly. Only GedmGlobalId is given an empty default here. Id,
            // SystemContactId and the timestamps stay null until assigned.
            GedmGlobalId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the system contact.
        /// </summary>
        /// <value>The system contact.</value>
        public GedmLocalReference SystemContact { get; set; }

        /// <summary>
        /// Gets or sets the GEDM global identifier.
        /// </summary>
        /// <value>The GEDM global identifier.</value>
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Gets or sets the system contact identifier.
        /// </summary>
        /// <value>The system contact identifier.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        public string SystemContactId { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [JsonProperty("version")]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// Gets or sets the created at.
        /// </summary>
        /// <value>The created at.</value>
        [JsonProperty("createdAt")]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the updated at.
        /// </summary>
        /// <value>The updated at.</value>
        [JsonProperty("updatedAt")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets the deleted.
        /// </summary>
        /// <value>The deleted.</value>
        [JsonProperty("deleted")]
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

    }
}
