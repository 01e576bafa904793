/*
 * Wraps a service request as a header that holds the request and its IsdmServiceRequestId key. It
 * reports the request as its only child, reached through that key, and it has no parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader
    {
        [CompareIgnore, ExportIgnore]
        public string IsdmServiceRequestId { get; set; }

        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule> { new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestHeader), false) };
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return null;
        }
        public bool CanExport()
        {
            // The null check runs first, so the ?. never meets null here; a request whose
            // IndmStatus still has the enum's zero value blocks export.
            return (IsdmServiceRequest != null) && (IsdmServiceRequest?.IndmStatus != default(Enums.ServiceRequest.IndmServiceRequestStatus));
        }
    }
}
