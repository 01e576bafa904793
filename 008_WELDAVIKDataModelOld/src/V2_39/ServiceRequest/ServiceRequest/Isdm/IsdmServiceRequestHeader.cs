/*
 * Header for one Isdm service request, holding the request and its Id. Its navigation mirrors the
 * request's: the request is its only child, and it has no parent. CanExport allows export only
 * once the request is present and has moved past the Created status.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm;

using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        #region Navigation Rules

        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmServiceRequestId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // The child rule uses the four-argument NavigationRule constructor, which also names
            // this header type.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestHeader),false),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            // Returns false when no request is attached and false when its IndmStatus is Created;
            // any other status returns true.
            return IsdmServiceRequest != null && IsdmServiceRequest?.IndmStatus != Enums.ServiceRequest.IndmServiceRequestStatus.Created;
        }

        #endregion Navigation Rules
    }
}
