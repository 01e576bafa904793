/*
 * Abstract base for Gedm entities. The constructor sets association type to NotSet, operation to
 * C, and the entity type, local id, name, passive status and internal sequence number to empty
 * strings. The remaining strings start as null. Enums are serialized as names, and the class
 * supplies the id, version, timestamp, deletion and client id fields that derived orders,
 * processes and resources inherit.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Generic
{
    public abstract class GedmObject : IGedmObject
    {
        /// <summary>
        /// GedmAttributeClass, GedmGlobalId, GedmObjectRole and the four client id fields are not
        /// set here, so they start as null.
        /// </summary>
        protected GedmObject()
        {
            GedmAssociationType = GedmAssociationType.NotSet;
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmName = string.Empty;
            GedmOperation = GedmDataOperationKind.C;
            GedmPassiveStatus = string.Empty;
            GedmSequenceNumberInternal = string.Empty;
        }

        /// <summary>
        ///     An association related to an object in one of the message implementations<para>(Aggregation or Composition)</para>.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        public string GedmAttributeClass { get; set; }
        public string GedmEntityType { get; set; }
        public string GedmGlobalId { get; set; }
        public string GedmLocalId { get; set; }
        public string GedmName { get; set; }
        public string GedmObjectRole { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum member's name instead of its number, so renaming a
        /// member changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        public string GedmPassiveStatus { get; set; }
        public string GedmSequenceNumberInternal { get; set; }

        /// <summary>
        /// Serialized under the lowercase name "id" and left out of export and navigation.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        [ExportIgnore(true)]
        public string Id { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts as false.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
