/*
 * Abstract base for process-level Gedm objects that adds event, process id, licence, tenant,
 * locale, status and timestamp fields to GedmObject and implements IPartialMessage. Its
 * constructor runs after the GedmObject constructor, so a new instance has both sets of defaults.
 * It sets empty active status, language, mandant, time zone, user and version, and sets
 * GedmPartialMessage to false. GedmHost, the event and process id strings, the licence, tenant and
 * organisation unit strings, GedmStatusType and GedmTimestamp stay null.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    [SchemaAttribute("Gedm")]
    [MultiRootAttribute()]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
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

        public String GedmLanguage { get; set; }

        public string GedmLicenceId { get; set; }

        public string GedmLicenceType { get; set; }

        public string GedmLogicalTenant { get; set; }

        public String GedmMandant { get; set; }

        public string GedmOrganisationUnit { get; set; }

        public string GedmOutgoingEvent { get; set; }

        public string GedmOutgoingProcessID { get; set; }

        public bool GedmPartialMessage { get; set; }

        public string GedmStatusType { get; set; }

        public string GedmTenant { get; set; }

        public String GedmTimeZone { get; set; }

        public DateTimeOffset? GedmTimestamp { get; set; }

        public String GedmUser { get; set; }

        public string GedmVersion { get; set; }

    }
}
