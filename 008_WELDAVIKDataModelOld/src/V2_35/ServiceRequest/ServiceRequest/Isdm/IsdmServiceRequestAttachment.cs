/*
 * Defines an attachment owned by a service request. It adds a file category with its id, the
 * IsdmServiceRequestId key and an IsdmServiceRequest back-reference. The Relationship attribute on
 * the key names IsdmServiceRequest.IsdmDocuments, the collection on the owning request that holds
 * these attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Isdm
{
    [CreateUpdate]
    [Schema("ServiceRequest")]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// JsonIgnore keeps Newtonsoft from writing the owning request, whose IsdmDocuments would
        /// list this attachment again.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        /// <summary>
        /// No child rules exist for attachments, so null is returned rather than an empty
        /// collection.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Unlike the request's own parent rule, this uses the four-argument form, passing the
            // attachment type and true.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestAttachment), true)
            };
        }
    }
}
