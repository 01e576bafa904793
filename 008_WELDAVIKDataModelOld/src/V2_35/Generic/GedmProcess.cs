namespace WELDAVIK.DataModel.Old.V2_35.Generic
{
    using System;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;

    /// <summary>    
    /// Represents the EXF process data model.
    /// Attribute 'partialMessage' in child items is not settable.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GedmProcess"/> class.
        /// </summary>
        protected GedmProcess()
        {
            // These defaults run after the GedmObject constructor, so a process gets both the
            // object defaults and these.
            this.GedmActiveStatus = string.Empty;
            this.GedmLanguage = string.Empty;
            this.GedmMandant = string.Empty;
            // A new process is a complete message by default. Setting this to true marks it as
            // carrying only changes.
            this.GedmPartialMessage = false;
            this.GedmTimeZone = string.Empty;
            // GedmHost, the event and process-ID fields, licence, tenant and organisation fields,
            // GedmStatusType and GedmTimestamp are left null, unlike the strings initialised here.
            this.GedmUser = string.Empty;
            // GedmVersion is a free string with no format check in this class.
            this.GedmVersion = string.Empty;
        }

        /// <summary>
        /// Gets or sets the active status of the process.
        /// </summary>
        public string GedmActiveStatus { get; set; }

        /// <summary>
        /// Gets or sets the host of the process.
        /// </summary>
        public string GedmHost { get; set; }

        /// <summary>
        /// Gets or sets the incoming event of the process.
        /// </summary>
        public string GedmIncomingEvent { get; set; }

        /// <summary>
        /// Gets or sets the incoming process id of the process.
        /// </summary>
        public string GedmIncomingProcessID { get; set; }

        /// <summary>
        /// Gets or sets the language of the process.
        /// </summary>
        public string GedmLanguage { get; set; }

        /// <summary>
        /// Gets or sets the licence id of the process.
        /// </summary>
        public string GedmLicenceId { get; set; }

        /// <summary>
        /// Gets or sets the licence type of the process.
        /// </summary>
        public string GedmLicenceType { get; set; }

        /// <summary>
        /// Gets or sets the logical tenant of the process.
        /// </summary>
        public string GedmLogicalTenant { get; set; }

        /// <summary>
        /// Gets or sets the mandant of the process.
        /// </summary>
        public string GedmMandant { get; set; }

        /// <summary>
        /// Gets or sets the organisation unit of the process.
        /// </summary>
        public string GedmOrganisationUnit { get; set; }

        /// <summary>
        /// Gets or sets the outgoing event of the process.
        /// </summary>
        public string GedmOutgoingEvent { get; set; }

        /// <summary>
        /// Gets or sets the outgoing process id of the process.
        /// </summary>
        public string GedmOutgoingProcessID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if this is a partial message.
        /// If it is partial, only containing changes, otherwise object is complete.
        /// </summary>
        public bool GedmPartialMessage { get; set; }

        /// <summary>
        /// Gets or sets the status type of the process.
        /// </summary>
        public string GedmStatusType { get; set; }

        /// <summary>
        /// Gets or sets the tenant of the process.
        /// </summary>
        public string GedmTenant { get; set; }

        /// <summary>
        /// Gets or sets the time zone of the process.
        /// </summary>
        public string GedmTimeZone { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the process.
        /// </summary>
        public DateTimeOffset? GedmTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the user of the process.
        /// </summary>
        public string GedmUser { get; set; }

        /// <summary>
        /// Gets or sets the version of the process.
        /// </summary>
        public string GedmVersion { get; set; }
    }
}
