/*
 * Abstract base for process-type entities. It adds routing, tenant, licence, event and locale
 * metadata to GedmObject, and implements IPartialMessage through GedmPartialMessage.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Generic
{
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
        /// <summary>
        /// Sets the active status, language, mandant, time zone, user and version to empty strings
        /// and the partial-message flag to false. The host, event, process id, licence, tenant,
        /// organisation unit and status fields stay null.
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

        /// <summary>
        ///     Use ISO-639-3 Alpha-code-3
        /// </summary>
        public string GedmLanguage { get; set; }

        public string GedmLicenceId { get; set; }
        public string GedmLicenceType { get; set; }
        public string GedmLogicalTenant { get; set; }
        public string GedmMandant { get; set; }
        public string GedmOrganisationUnit { get; set; }
        public string GedmOutgoingEvent { get; set; }
        public string GedmOutgoingProcessID { get; set; }
        /// <summary>
        /// This flag is the member that satisfies IPartialMessage, and it starts as false.
        /// </summary>
        public bool GedmPartialMessage { get; set; }
        public string GedmStatusType { get; set; }
        public string GedmTenant { get; set; }

        /// <summary>
        ///     utc
        /// </summary>
        public string GedmTimeZone { get; set; }

        /// <summary>
        /// Nullable, so a process can have no timestamp; the time zone is kept separately as a
        /// string.
        /// </summary>
        public DateTimeOffset? GedmTimestamp { get; set; }
        public string GedmUser { get; set; }
        public string GedmVersion { get; set; }
    }
}
