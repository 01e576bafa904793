/*
 * Abstract root of the Gedm object model, with three abstract subclasses for order, process and
 * resource structures that all carry Schema("Gedm") and MultiRoot. The GedmObject constructor runs
 * first for every subclass and fixes the common defaults. Strings start empty, the association
 * type is NotSet and the operation is C. The attribute class, object role and client ids stay
 * null. GedmProcess adds message and process metadata and implements IPartialMessage. Its
 * constructor empties some of its strings, leaves others null and sets the partial-message flag to
 * false. Enum properties are written to JSON by member name through StringEnumConverter.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.Generic
{
    /// <summary>
    /// Gedm Basisklasse.
    /// Abstrakte Klasse als Basisklasse für alle Gedm Datenobjekte.
    /// </summary>
    public abstract class GedmObject : IGedmObject, IData
    {
        /// <summary>
        /// Protected because the class is abstract. Each subclass constructor calls it first,
        /// explicitly or implicitly.
        /// </summary>
        protected GedmObject()
        {
            GedmAssociationType = GedmAssociationType.NotSet;
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmName = string.Empty;
            // New objects default to the C member of GedmDataOperationKind.
            GedmOperation = GedmDataOperationKind.C;
            GedmPassiveStatus = string.Empty;
            GedmSequenceNumberInternal = string.Empty;
        }

        /// <summary>
        /// StringEnumConverter writes and reads the member name, for example "NotSet", instead of
        /// its number. Renaming an enum member therefore changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        public string GedmAttributeClass { get; set; }

        public string GedmEntityType { get; set; }

        /// <summary>
        /// JsonIgnore keeps the global id out of serialized output and input.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        public string GedmLocalId { get; set; }

        public string GedmName { get; set; }

        public string GedmObjectRole { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        public string GedmPassiveStatus { get; set; }

        public string GedmSequenceNumberInternal { get; set; }

        /// <summary>
        /// Mapped to the JSON name "id" and excluded from navigation.
        /// </summary>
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
        public Nullable<DateTimeOffset> CreatedAt { get; set; }
        [ExportIgnore(true)] 
        [CompareIgnore]
        [NavigationIgnore(true)]
        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// This property carries no attributes and is false unless it is set.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        /// <summary>
        /// None of the four client id strings is set in the constructor, so each stays null until
        /// it is assigned.
        /// </summary>
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }

    /// <summary>
    /// Gedm Basisklasse für Order-Strukturen.
    /// Abstrakte Klasse als Basisklasse für alle Gedm Datenobjekte von unmittelbar genutzten Geschäftsvorfällen.
    /// </summary>
    /// <see cref="GedmProcess" />.
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmOrder : GedmObject
    {
        /// <summary>
        /// Adds no members. Order types get exactly the GedmObject defaults.
        /// </summary>
        protected GedmOrder() : base() { }
    }

    /// <summary>
    /// Gedm Basisklasse für Process-Strukturen.
    /// Abstrakte Klasse als Basisklasse für alle Gedm Datenobjekte der Systemklammerung um 1..n Geschäftsvorfällen.
    /// </summary>
    /// <remarks>enthält Eigenschaften der SAP Klammer für IDOC</remarks>
    /// <see cref="GedmOrder" />.
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
        /// <summary>
        /// GedmObject's constructor has already run here, so these assignments add to the common
        /// defaults.
        /// </summary>
        protected GedmProcess()
        {
            GedmActiveStatus = string.Empty;
            GedmLanguage = string.Empty;
            GedmMandant = string.Empty;
            // A new process is treated as a complete message unless this is set to true.
            GedmPartialMessage = false;
            GedmTimeZone = string.Empty;
            GedmUser = string.Empty;
            GedmVersion = string.Empty;
        }

        public string GedmActiveStatus { get; set; }

        /// <summary>
        /// GedmHost and the other strings not set in the constructor stay null. Only the seven
        /// properties set above start empty.
        /// </summary>
        public string GedmHost { get; set; }

        public string GedmIncomingEvent { get; set; }

        public string GedmIncomingProcessID { get; set; }

        public string GedmLanguage { get; set; }

        public string GedmLicenceId { get; set; }

        public string GedmLicenceType { get; set; }

        public string GedmLogicalTenant { get; set; }

        public string GedmMandant { get; set; }

        public string GedmOrganisationUnit { get; set; }

        public string GedmOutgoingEvent { get; set; }

        public string GedmOutgoingProcessID { get; set; }

        public bool GedmPartialMessage { get; set; }

        public string GedmStatusType { get; set; }

        public string GedmTenant { get; set; }

        public string GedmTimeZone { get; set; }

        /// <summary>
        /// Null until it is set. No default time is assigned.
        /// </summary>
        public Nullable<DateTimeOffset> GedmTimestamp { get; set; }

        public string GedmUser { get; set; }

        public string GedmVersion { get; set; }
    }

    /// <summary>
    /// Gedm Basisklasse für Resource-Strukturen.
    /// Abstrakte Klasse als Basisklasse für alle Gedm Datenobjekte der ressourcenverwendenden Strukturen.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmResource : GedmObject
    {
        /// <summary>
        /// Like GedmOrder, it adds nothing, so resources start with the GedmObject defaults.
        /// </summary>
        protected GedmResource() : base() { }
    }
}
