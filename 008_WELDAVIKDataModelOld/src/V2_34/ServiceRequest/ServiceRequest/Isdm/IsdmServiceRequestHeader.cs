/*
 * The header sits above a service request in the navigation graph and decides whether that request
 * may be exported. It reports no parent and one child rule, which points down to
 * IsdmServiceRequest through IsdmServiceRequestId with the flag false.
 */
using System.Collections.Generic;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Indm;

namespace WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        [ExportIgnore(true), CompareIgnore]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// Unlike the back-references on attachments and items, this reference has no JsonIgnore,
        /// so the linked request is serialized along with the header.
        /// </summary>
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        /// <summary>
        /// Returns true when no request is linked or when the request's status is anything other
        /// than Created. For example, a linked request still in Created yields false.
        /// </summary>
        public bool CanExport()
        {
            return (IsdmServiceRequest == null || IsdmServiceRequest.IndmStatus != Enums.ServiceRequest.IndmServiceRequestStatus.Created);
        }
    }
}
