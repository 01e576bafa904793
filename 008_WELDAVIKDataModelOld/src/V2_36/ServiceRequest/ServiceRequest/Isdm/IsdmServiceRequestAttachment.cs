/*
 * Concrete service-request attachment that links to a file category and back to its owning
 * request, each by object and by string id. Its navigation rules declare no children and one
 * parent, the request, matched through this class's IsdmServiceRequestId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationFileCategory IsdmCategory { get; set; }

        /// <summary>
        /// The attribute receives the strings "IsdmServiceRequest" and "IsdmDocuments", which pair
        /// this id with the request's document collection.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// Kept out of JSON because the request's IsdmDocuments already holds this attachment.
        /// Serializing the back reference as well would loop from attachment to request and back.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                typeof(IsdmServiceRequest) ,
                nameof(IsdmServiceRequestId),
                typeof(IsdmServiceRequestAttachment),
                true)
            };
        }
    }
}
