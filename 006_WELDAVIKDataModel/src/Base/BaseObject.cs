using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Base
{
    /// <summary>
    /// Class Base Object
    /// Base class for all GEDM objects.
    /// </summary>
    public abstract class BaseObject : IGedmObject, INonDatabaseBase, IVersion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseObject" /> class.
        /// </summary>
        protected BaseObject()
            : base()
        {
            // Every object starts as a plain insert with no association, and with empty strings
            // rather than nulls for the type, local id, name, passive status and sequence number.
            // Some members get no default: GedmAttributeClass, GedmGlobalId, GedmObjectRole,
            // MigrateVersion and the sync fields stay null. Enum values are written as names, for
            // example "Insert" rather than a number.
            GedmAssociationType = GedmAssociationType.NotSet;
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmName = string.Empty;
            GedmOperation = GedmDataOperationKind.C;
            GedmPassiveStatus = string.Empty;
            GedmSequenceNumberInternal = string.Empty;
        }

        /// <summary>
        /// Gets or sets the type of the GEDM association.
        /// </summary>
        /// <value>The type of the GEDM association.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        /// <summary>
        /// Gets or sets the class of the GEDM attribute.
        /// </summary>
        /// <value>The class of the GEDM attribute.</value>
        public string GedmAttributeClass { get; set; }

        /// <summary> 
        /// Gets or sets the type of the GEDM entity.
        /// </summary>
        /// <value>The type of the GEDM entity.</value>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// Gets or sets the GEDM global identifier.
        /// </summary>
        /// <value>The GEDM global identifier.</value>
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Gets or sets the GEDM local identifier.
        /// </summary>
        /// <value>The GEDM local identifier.</value>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// Gets or sets the name of the GEDM.
        /// </summary>
        /// <value>The name of the GEDM.</value>
        public string GedmName { get; set; }

        /// <summary>
        /// Gets or sets the GEDM object role.
        /// </summary>
        /// <value>The GEDM object role.</value>
        public string GedmObjectRole { get; set; }

        /// <summary>
        /// Gets or sets the operation.
        /// </summary>
        /// <value>The operation.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        /// <summary>
        /// Gets or sets the GEDM passive status.
        /// </summary>
        /// <value>The GEDM passive status.</value>
        public string GedmPassiveStatus { get; set; }

        /// <summary>
        /// Gets or sets the GEDM sequence number internal.
        /// </summary>
        /// <value>The GEDM sequence number internal.</value>
        public string GedmSequenceNumberInternal { get; set; }

        /// <summary>
        /// Gets or sets the migrate version.
        /// </summary>
        /// <value>The migrate version.</value>
        public byte[] MigrateVersion { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the identifier/version for optimistic locking.
        /// </summary>
        /// <value>The identifier.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// Gets or sets the created at.
        /// </summary>
        /// <value>The created at.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the updated at.
        /// </summary>
        /// <value>The updated at.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets the deleted.
        /// </summary>
        /// <value>The deleted.</value>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
