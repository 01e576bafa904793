/*
 * Concrete header for a service request, marked Header, that holds the request it heads along with
 * that request's id. Navigation runs downward only: GetChildItems names IsdmServiceRequest through
 * IsdmServiceRequestId, and GetParent returns null.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm
{
    [Schema(GedmSchemaName.ServiceRequest)]
    [CreateUpdate]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        public IsdmServiceRequest IsdmServiceRequest { get; set; }
        [CompareIgnore, ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        /// <summary>
        /// True only when a request is attached and its status is not the enum's zero value. For
        /// example, a null request gives false, and so does a request with status 0.
        /// </summary>
        public bool CanExport()
        {
            return (IsdmServiceRequest != null && IsdmServiceRequest?.IndmStatus != 0);
        }
    } 
}
