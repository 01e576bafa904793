/*
 * Concrete service-request item that links to a material and a quantity unit and back to its
 * owning request, each by object and by string id. It declares no navigation children and one
 * parent, the request, matched through its own IsdmServiceRequestId. Apart from the linked
 * configuration types, it has the same shape as IsdmServiceRequestAttachment.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationMaterial IsdmMaterial { get; set; }

        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

        /// <summary>
        /// The attribute receives "IsdmServiceRequest" and "IsdmItems", which tie this id to the
        /// request's item collection.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// Excluded from JSON because the request's IsdmItems holds this item. Serializing the back
        /// reference as well would loop from item to request and back, so only the id string is
        /// written.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmMaterialId { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmVolumeUnitId { get; set; }
                
        /// <summary>
        /// Returns null, not an empty collection, so callers get null for this type's children.
        /// </summary>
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
                typeof(IsdmServiceRequestItem), 
                true)
            };
        }
    }
}
