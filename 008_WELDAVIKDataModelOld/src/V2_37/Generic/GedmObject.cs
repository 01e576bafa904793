/*
 * Abstract base shared by GedmOrder, GedmProcess and GedmResource. It gives each object an entity
 * type, local and global ids, a name, an association type, an operation and client ids, alongside
 * the common record fields. The constructor puts both enums at NotSet and five strings at empty.
 * GedmAttributeClass, GedmObjectRole, GedmGlobalId, Id and the four client id strings stay null
 * until set. The global id is never written to JSON.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    public abstract class GedmObject : IGedmObject
    {
        protected GedmObject() : base()
        {
            this.GedmAssociationType = GedmAssociationType.NotSet;
            this.GedmEntityType = String.Empty;
            this.GedmLocalId = String.Empty;
            this.GedmName = String.Empty;
            this.GedmOperation = GedmDataOperationKind.NotSet;
            this.GedmPassiveStatus = String.Empty;
            this.GedmSequenceNumberInternal = String.Empty;
        }

        /// <summary>
        /// StringEnumConverter writes the member name, for example "NotSet", rather than its
        /// numeric value, and does the same for GedmOperation.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }
        public string GedmAttributeClass { get; set; }
        public string GedmEntityType { get; set; }

        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        public string GedmLocalId { get; set; }
        public string GedmName { get; set; }
        public string GedmObjectRole { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }
        public string GedmPassiveStatus { get; set; }
        public string GedmSequenceNumberInternal { get; set; }

        [NavigationIgnore]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [CompareIgnore] [ExportIgnore] [NavigationIgnore]
        public byte[] Version { get; set; }

        [CompareIgnore] [ExportIgnore] [NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }
        [CompareIgnore][ExportIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore]
        public bool Deleted { get; set; }

        /// <summary>
        /// The constructor leaves this at false and does not touch it.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
