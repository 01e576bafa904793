/*
 * Concrete service-request header acting as parent of one IsdmServiceRequest, linked by an
 * IsdmServiceRequestId stored on the header itself. It reports the request as its only child,
 * returns null as parent, and uses CanExport to decide whether it may be exported.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Enums.ServiceRequest;
using WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Isdm;

[Schema(nameof(ServiceRequest))]
[CreateUpdate]
[Header]
public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
{
    public IsdmServiceRequest IsdmServiceRequest { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmServiceRequestId { get; set; }

    public ICollection<NavigationRule> GetChildItems()
    {
        return new List<NavigationRule>
        {
            new(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestHeader),
                false)
        };
    }

    public ICollection<NavigationRule> GetParent()
    {
        return null;
    }

    /// <summary>
    /// False when the request is not loaded or its status is Created; any other status value gives
    /// true.
    /// </summary>
    public bool CanExport()
    {
        return IsdmServiceRequest != null && IsdmServiceRequest?.IndmStatus != IndmServiceRequestStatus.Created;
    }
}
