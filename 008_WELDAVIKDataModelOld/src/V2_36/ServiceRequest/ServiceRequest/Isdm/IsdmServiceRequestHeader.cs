/*
 * Concrete service-request header that holds one request and its id, and decides from that
 * request's status whether it can be exported. Its navigation rules name the request as the only
 * child and give no parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(
                typeof(IsdmServiceRequest),
                nameof(IsdmServiceRequestId),
                typeof(IsdmServiceRequestHeader),
                false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        /// <summary>
        /// The null-conditional makes the comparison nullable. Status Created gives false and any
        /// other status gives true. With no request attached, the null result differs from Created,
        /// so the result is also true.
        /// </summary>
        public bool CanExport()
        {
            return IsdmServiceRequest?.IndmStatus != Enums.ServiceRequest.IndmServiceRequestStatus.Created;
        }
    }
}
