/*
 * Models one attachment of an Isdm service request. It adds a file category reference and a
 * back-link to the owning request, each held both as an object and as a string Id. It has no
 * children. Its one parent rule points at IsdmServiceRequest through its own IsdmServiceRequestId,
 * matching the child rule that the request declares for attachments.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; }

        /// <summary>
        /// The Relationship attribute ties this key, by name through nameof, to the request's
        /// IsdmDocuments collection.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this back-reference out of Newtonsoft serialization, so serializing a
        /// request with its IsdmDocuments does not lead back into the request.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }


        #region Navigation Rules

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null rather than an empty collection; any caller that iterates the result
            // has to allow for null.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestAttachment),true),
            };
        }

        #endregion Navigation Rules
    }
}
