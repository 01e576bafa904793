/*
 * Abstract process base that adds message-level context to GedmObject: status, language, tenant
 * and mandant, licence, host, user, version, time zone, a timestamp and incoming and outgoing
 * event and process ids. It implements IPartialMessage through GedmPartialMessage. The constructor
 * runs the GedmObject defaults first, then sets six strings to empty and the partial flag to
 * false. The remaining strings and GedmTimestamp stay null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
        protected GedmProcess() : base()
        {
            this.GedmActiveStatus = string.Empty;
            this.GedmLanguage = string.Empty;
            this.GedmMandant = string.Empty;
			// This matches the bool default, so a new process is not marked partial unless a
			// caller sets it.
			this.GedmPartialMessage = false;
            this.GedmTimeZone = string.Empty;
            this.GedmUser = string.Empty;
            this.GedmVersion = string.Empty;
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
}
