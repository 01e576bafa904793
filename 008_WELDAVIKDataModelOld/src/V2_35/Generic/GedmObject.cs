namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Data;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>
    /// Represents the common part for an EXF domain model.
    /// </summary>
    public abstract class GedmObject : IGedmObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmObject"/> class.
        /// </summary>
        protected GedmObject()
        {
            // Every derived object starts as Unknown association and Create operation. Both are
            // written as enum names by StringEnumConverter, so senders must set them explicitly
            // for any other kind.
            this.GedmAssociationType = GedmAssociationType.NotSet;
            this.GedmEntityType = string.Empty;
            // String fields start empty rather than null, so a new object serializes them as
            // empty.
            this.GedmLocalId = string.Empty;
            // GedmAttributeClass, GedmObjectRole and GedmGlobalId are not initialised and stay
            // null until assigned.
            this.GedmName = string.Empty;
            this.GedmOperation = GedmDataOperationKind.C;
            this.GedmPassiveStatus = string.Empty;
            // GedmSequenceNumberInternal is a string, not a number, so it orders as text.
            this.GedmSequenceNumberInternal = string.Empty;

        }

        /// <summary>
        /// Gets or sets the type of the object association.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        /// <summary>
        /// Gets or sets the class of the object.
        /// </summary>
        public string GedmAttributeClass { get; set; }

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
        /// Gets or sets the local identifier.
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        public string GedmName { get; set; }

        /// <summary>
        /// Gets or sets the role of the object.
        /// </summary>
        public string GedmObjectRole { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how the data exchange its elements.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        /// <summary>
        /// Gets or sets the passive status of the object.
        /// </summary>
        public string GedmPassiveStatus { get; set; }

        /// <summary>
        /// Gets or sets the sequence internal of the object.
        /// </summary>
        public string GedmSequenceNumberInternal { get; set; }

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

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
