/*
 * Abstract base for Gedm process records such as the service-request header. It adds process
 * metadata to GedmObject: statuses, host, incoming and outgoing event and process ids, language,
 * licence, tenant, mandant, organisation unit, time zone, timestamp, user and version, plus the
 * partial-message flag.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
[MultiRoot]
public abstract class GedmProcess : GedmObject, IPartialMessage
{
    /// <summary>
    /// The GedmObject constructor runs first, then six strings are set empty and GedmPartialMessage
    /// false; the other strings and GedmTimestamp remain null.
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
