/*
 * A document attached to a service request. It adds a file category link and the key back to the
 * owning request. Its navigation rules make it a leaf: it reports no children and one parent, the
 * request.
 */
using System.Collections.Generic;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Indm;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        /// <summary>
        /// The Relationship attribute names the owning type and its IsdmDocuments collection
        /// through nameof, so renaming either breaks the build instead of going stale.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), property: nameof(Isdm.IsdmServiceRequest.IsdmDocuments)), CompareIgnore, ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this back-reference out of JSON, so serializing a request with its
        /// IsdmDocuments does not recurse from each document back into the request.
        /// </summary>
        [ExportIgnore(true), JsonIgnore, CompareIgnore, NavigationIgnore(true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationFileCategory IsdmCategory { get; set; }

        [ExportIgnore(true), CompareIgnore]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// Returns null, not an empty collection, when asked for children.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Uses the four-argument rule form: parent type, key name, this child type and the flag
        /// true.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestAttachment), true)
            };
        }
    }
}
