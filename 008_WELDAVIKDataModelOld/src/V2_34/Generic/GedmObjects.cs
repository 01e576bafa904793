/*
 * Defines a common base for business objects and three abstract families built on it: orders,
 * processes and resources. GedmObject holds identity, association, operation and client fields,
 * plus the shared record fields. GedmProcess adds message-level context such as tenant, user,
 * language, events, time zone and timestamp. Concrete types derive from one family and inherit all
 * of these fields and their defaults. GedmObject's constructor runs before any subclass
 * constructor, so its empty-string defaults are already in place when a subclass sets its own.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Generic
{
    public abstract class GedmObject : IGedmObject
    {
        /// <summary>
        /// Sets the two enum fields to the zero value of their enum types and five strings to
        /// empty. GedmAttributeClass, GedmObjectRole, GedmGlobalId and the four client id strings
        /// are left null.
        /// </summary>
        protected GedmObject()
        {
            GedmAssociationType = default(GedmAssociationType);
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmName = string.Empty;
            GedmOperation = default(GedmDataOperationKind);
            GedmPassiveStatus = string.Empty;
            GedmSequenceNumberInternal = string.Empty;
        }

        /// <summary>
        /// StringEnumConverter writes and reads this as the enum member name rather than its
        /// number. GedmOperation below is handled the same way.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        public string GedmAttributeClass { get; set; }

        public string GedmEntityType { get; set; }

        /// <summary>
        /// Left out of JSON. The constructor does not set it, so it is null after deserialization.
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

        [JsonProperty("id"), NavigationIgnore(true)]
        public string Id { get; set; }

        [ExportIgnore(true), CompareIgnore, NavigationIgnore(true)]
        public byte[] Version { get; set; }

        [ExportIgnore(true), CompareIgnore, NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true), CompareIgnore, NavigationIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// These five fields have no defaults and no attributes. They start as false or null and
        /// are serialized as they are.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }

    /// <summary>
    /// Adds no fields or defaults. It only gives orders their own base type, with the Schema and
    /// MultiRoot attributes.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmOrder : GedmObject
    {
        protected GedmOrder()
        {
        }
    }

    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
        /// <summary>
        /// Runs after GedmObject's constructor. It sets GedmPartialMessage to false and six strings
        /// to empty. The host, licence, event, process id, tenant, organisation, status type and
        /// timestamp fields stay null.
        /// </summary>
        protected GedmProcess()
        {
            GedmActiveStatus = string.Empty;
            GedmLanguage = string.Empty;
            GedmMandant = string.Empty;
            GedmPartialMessage = false;
            GedmTimeZone = string.Empty;
            GedmUser = string.Empty;
            GedmVersion = string.Empty;
        }

        public string GedmActiveStatus { get; set; }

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

        public DateTimeOffset? GedmTimestamp { get; set; }

        public string GedmUser { get; set; }

        public string GedmVersion { get; set; }
    }

    /// <summary>
    /// Like GedmOrder, this adds no members and serves as the base type for resources.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmResource : GedmObject
    {
        protected GedmResource()
        {
        }
    }
}
