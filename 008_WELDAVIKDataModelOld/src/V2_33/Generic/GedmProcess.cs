/*
 * Extends GedmObject with process metadata: status, language, tenant and licence data, the
 * incoming and outgoing event and process ids, time zone, timestamp, user and version. It also
 * declares IPartialMessage.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")][MultiRoot]public abstract class GedmProcess : WELDAVIK.DataModel.Old.V2_33.Generic.GedmObject, WELDAVIK.DataModel.Domain.Interfaces.IPartialMessage
    {
      /// <summary>
      /// Six strings start empty and GedmPartialMessage starts false. The other strings and
      /// GedmTimestamp stay null.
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
    /// <summary>
    /// Starts false on every new instance. A value read from JSON overrides it.
    /// </summary>
    public bool GedmPartialMessage { get; set; }
    public string GedmStatusType { get; set; }
    public string GedmTenant { get; set; }
    public string GedmTimeZone { get; set; }
    public System.Nullable<System.DateTimeOffset> GedmTimestamp { get; set; }
    public string GedmUser { get; set; }
    public string GedmVersion { get; set; }
    }
}
