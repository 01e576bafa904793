/*
 * Concrete service-request item that adds a material and a volume unit, each held as a
 * configuration object with its own id string. It also holds the key and back-reference to its
 * owning IsdmServiceRequest. Its navigation rules give one parent, IsdmServiceRequest keyed by
 * IsdmServiceRequestId, and no children.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Isdm
{
    [CreateUpdate]
    [Schema(SchemaAttribute.ServiceRequest)]
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationMaterial IsdmMaterial { get; set; }
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

        /// <summary>
        /// This id string and the volume unit id below are left out of export and comparison.
        /// </summary>
        [ExportIgnore(ignore: true)]
        [CompareIgnore]
        public string IsdmMaterialId { get; set; }

        [ExportIgnore(ignore: true)]
        [CompareIgnore]
        public string IsdmVolumeUnitId { get; set; }

        #region Relationship
        /// <summary>
        /// The Relationship attribute binds this key to the request's IsdmItems collection.
        /// </summary>
        [ExportIgnore(ignore: true)]
        [CompareIgnore]
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the back-reference out of serialized JSON, so the parent request is not
        /// written again through its item.
        /// </summary>
        [JsonIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(ignore: true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // This returns null, not an empty collection, so any caller that walks child rules
            // must check for null first.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
            new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestItem)),
            };
        }
        #endregion Relationship
    }
}
