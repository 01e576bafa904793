using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Isdm
{
    /// <summary>
    /// Top of the service request hierarchy, marked as header; it has no parent and is always
    /// exportable.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmServiceRequestHeader : IndmServiceRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        /// <summary>
        /// The request wrapped by this header; unlike the id below, this reference carries no
        /// ignore attributes.
        /// </summary>
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        /// <summary>
        /// Excluded from comparison and export because the navigation rules use it only as the link
        /// key.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        #region INavigationRules

        /// <summary>
        /// The single child is the request, joined through this header's IsdmServiceRequestId; the
        /// false flag matches the request's rule back to its header.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestHeader), false)
            };
        }

        /// <summary>
        /// Gibt die Liste der Verweise in der Datenhierarchie nach oben zurück.
        /// </summary>
        /// <returns><see cref="NavigationRule" /> or null if no NavigationRule exist</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // Null marks the header as the root; callers must handle null rather than an empty
            // list.
            return null;
        }

        #endregion

        /// <summary>
        /// Diese Methode liefert immer <value>true</value>.
        /// </summary>
        /// <returns>Immer <value>true</value></returns>
        public bool CanExport()
        {
            // Export is never blocked at header level, regardless of content.
            return true;
        }
    }
}
