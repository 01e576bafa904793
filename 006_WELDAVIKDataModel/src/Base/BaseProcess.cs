using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Base
{
    /// <summary>
    /// Base class for all GEDM process entities.
    /// </summary>
    [MultiRoot]
    public abstract class BaseProcess : BaseObject, IPartialMessage
    {
        #region Initialization
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected BaseProcess()
            : base()
        {
            // The process metadata strings used here start empty and the message is marked as
            // complete, not partial. The other members stay null, among them the host, the events,
            // the process IDs, the licence and tenant fields, the status type and the timestamp.
            // This runs after BaseObject has already applied its own defaults.
            GedmActiveStatus = string.Empty;
            GedmLanguage = string.Empty;
            GedmMandant = string.Empty;
            GedmPartialMessage = false;
            GedmTimeZone = string.Empty;
            GedmUser = string.Empty;
            GedmVersion = string.Empty;
        }
        #endregion

        #region  IPartialMessage Members..
        /// <summary>
        /// Gets or sets the active status.
        /// </summary>
        /// <value>The active status.</value>
        public string GedmActiveStatus { get; set; }
        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>The host.</value>
        public string GedmHost { get; set; }
        /// <summary>
        /// Gets or sets the gedm incoming event.
        /// </summary>
        /// <value>The gedm incoming event.</value>
        public string GedmIncomingEvent { get; set; }
        /// <summary>
        /// Gets or sets the incoming process ID.
        /// </summary>
        /// <value>The incoming process ID.</value>
        public string GedmIncomingProcessID { get; set; }
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        public string GedmLanguage { get; set; }
        /// <summary>
        /// Gets or sets the licence id.
        /// </summary>
        /// <value>The licence id.</value>
        public string GedmLicenceId { get; set; }
        /// <summary>
        /// Gets or sets the type of the licence.
        /// </summary>
        /// <value>The type of the licence.</value>
        public string GedmLicenceType { get; set; }
        /// <summary>
        /// Gets or sets the logical tenant.
        /// </summary>
        /// <value>The logical tenant.</value>
        public string GedmLogicalTenant { get; set; }
        /// <summary>
        /// Gets or sets the mandant.
        /// </summary>
        /// <value>The mandant.</value>
        public string GedmMandant { get; set; }
        /// <summary>
        /// Gets or sets the organisation unit.
        /// </summary>
        /// <value>The organisation unit.</value>
        public string GedmOrganisationUnit { get; set; }
        /// <summary>
        /// Gets or sets the gedm outgoing event.
        /// </summary>
        /// <value>The gedm outgoing event.</value>
        public string GedmOutgoingEvent { get; set; }
        /// <summary>
        /// Gets or sets the outgoing process ID.
        /// </summary>
        /// <value>The outgoing process ID.</value>
        public string GedmOutgoingProcessID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [partial message].
        /// </summary>
        /// <value><c>true</c> if [partial message]; otherwise, <c>false</c>.</value>
        public bool GedmPartialMessage { get; set; }
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string GedmStatusType { get; set; }
        /// <summary>
        /// Gets or sets the tenant.
        /// </summary>
        /// <value>The tenant.</value>
        public string GedmTenant { get; set; }
        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        /// <value>The time zone.</value>
        public string GedmTimeZone { get; set; }
        /// <summary>
        /// Gets or sets the gedm timestamp.
        /// </summary>
        /// <value>The gedm timestamp.</value>
        public DateTimeOffset? GedmTimestamp { get; set; }
        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>The user.</value>
        public string GedmUser { get; set; }
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string GedmVersion { get; set; }
        #endregion
    }
}
