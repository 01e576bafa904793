/*
 * Concrete attachment that belongs to one IsdmServiceRequest. IsdmServiceRequestId links it, and
 * the Relationship attribute names the request's IsdmDocuments collection as the other side. It
 * also refers to a file category, both as an object and as an id. GetParent points back to
 * IsdmServiceRequest through that id. GetChildItems returns null, so no child types are named.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm
{
    [Schema(GedmSchemaName.ServiceRequest)]
    [CreateUpdate]
    public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationFileCategory IsdmCategory { get; set; } = null;
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; } = null;

        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; } = null;
        
        /// <summary>
        /// Back-reference to the owning request. Newtonsoft leaves it out of JSON, so serializing
        /// an attachment does not recurse through the request's IsdmDocuments.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; } = null;
        
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestAttachment), true)
            };
        }

        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }
    }
}
