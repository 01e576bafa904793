/*
 * Describes a file attached to a service request, with a file category reference and the id of the
 * owning request. Navigation runs upward only: the type reports no child types and one parent rule
 * that names the request type, the local IsdmServiceRequestId key and its own type.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }
        [CompareIgnore, ExportIgnore]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// Relationship ties this key to the request's IsdmDocuments collection, the list that
        /// holds attachments on the parent side.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
        [CompareIgnore, ExportIgnore]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the back-reference out of JSON, so serializing an attachment does not
        /// walk back into its parent request.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore, CompareIgnore, ExportIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestAttachment), true)
            };
        }
    }
}
