/*
 * Abstract GEDM-schema base for process messages. On top of GedmObject it adds envelope fields:
 * tenant, mandant, licence, user, language, time zone, host, incoming and outgoing event and
 * process ids, status, version and timestamp. GedmPartialMessage is the flag through which
 * IPartialMessage is implemented. Like GedmOrder and GedmResource it is marked MultiRoot.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Generic
{
    [Schema(SchemaAttribute.Gedm)]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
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

        #region Constructors

        /// <summary>
        /// Only some strings are set to empty here. GedmHost, GedmTenant, the licence fields, the
        /// event and process ids and GedmStatusType stay null, and GedmTimestamp stays null too.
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
        #endregion Constructors
    }
}
