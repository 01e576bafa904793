/*
 * Concrete line item that belongs to one IsdmServiceRequest, linked by IsdmServiceRequestId. The
 * Relationship attribute names the request's IsdmItems collection. It refers to a material and a
 * volume unit, each both as an object and as an id. GetParent points back to the request through
 * that id, and GetChildItems returns null.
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
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationMaterial IsdmMaterial { get; set; } = null;

        /// <summary>
        /// Starts null. GetParent names this property as the link to the owning request.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; } = null;

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; } = null;
        
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmMaterialId { get; set; } = null;
        
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmVolumeUnitId { get; set; } = null;

        /// <summary>
        /// Back-reference to the owning request. Newtonsoft skips it, so serializing an item does
        /// not recurse through the request's IsdmItems.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; } = null;
        
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestItem), true)
            };
        }
    }
}
