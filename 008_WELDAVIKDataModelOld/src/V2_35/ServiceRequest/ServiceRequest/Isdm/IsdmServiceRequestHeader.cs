/*
 * Defines the header record that points at one service request through IsdmServiceRequestId and
 * the IsdmServiceRequest reference. It is the top of the navigation chain, with one child rule
 * down to IsdmServiceRequest and a null parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Enums.ServiceRequest;
using WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader
    {
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmServiceRequestId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmServiceRequest), 
                nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestHeader))
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        /// <summary>
        /// Export is allowed when no request is loaded, or when the request's IndmStatus is
        /// anything but Created. For example, a header whose request is still Created returns
        /// false.
        /// </summary>
        public bool CanExport()
        {
            return IsdmServiceRequest is null || 
                IsdmServiceRequest.IndmStatus != Enums.ServiceRequest.IndmServiceRequestStatus.Created;
        }
    }
}
