/*
 * Abstract base for Gedm data objects that carries identity strings, an operation kind, an
 * association type, status and sequence strings, client and tenant ids, and the shared record
 * fields. Every derived constructor calls this protected constructor first, so each object starts
 * with association NotSet, operation U and empty entity type, local id, name, passive status and
 * sequence number. GedmAttributeClass, GedmObjectRole, GedmGlobalId and the four client id strings
 * start as null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    public abstract class GedmObject : IGedmObject
    {

        protected GedmObject()
        {
            GedmAssociationType = GedmAssociationType.NotSet;
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmName = string.Empty;
            GedmOperation = GedmDataOperationKind.U;
            GedmPassiveStatus = string.Empty;
            GedmSequenceNumberInternal = string.Empty;            
        }

        /// <summary>
        /// StringEnumConverter writes the enum by name, for example "NotSet", rather than by
        /// number, and reads names back.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        public string GedmAttributeClass { get; set; }

        public string GedmEntityType { get; set; }

        /// <summary>
        /// Newtonsoft never writes or reads this property, and the constructor does not set it, so
        /// a deserialized object has it null.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        public string GedmLocalId { get; set; }

        public string GedmName { get; set; }

        public string GedmObjectRole { get; set; }

        /// <summary>
        /// Written by name, so a new object serializes "U" until the operation is changed.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        public string GedmPassiveStatus { get; set; }

        public string GedmSequenceNumberInternal { get; set; }

        [NavigationIgnore(true)]
        [JsonProperty("id")]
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

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
