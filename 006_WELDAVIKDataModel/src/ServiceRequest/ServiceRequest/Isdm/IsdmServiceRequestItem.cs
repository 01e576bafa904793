/*
 * A service request item that points to a material and a volume unit. Each one is stored both as
 * an object and as an id. It belongs to a service request through IsdmServiceRequestId, and it
 * declares that request as its only navigation parent.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    // ReSharper disable once UnusedType.Global
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Paired with IsdmMaterialId, just as IsdmVolumeUnit is paired with IsdmVolumeUnitId.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationMaterial IsdmMaterial { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmMaterialId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmVolumeUnitId { get; set; }

        /// <summary>
        /// The type is written out in full because the property below has the same name. It still
        /// yields "IsdmServiceRequest", which the Relationship attribute pairs with the request's
        /// IsdmItems collection.
        /// </summary>
        [Relationship(nameof(ServiceRequest.Isdm.IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        /// <summary>
        /// Returns null instead of an empty collection, so callers must check for null before they
        /// iterate.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Points to the owning request through IsdmServiceRequestId and uses the overload that
        /// also passes this item's type.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestItem), true)
            };
        }
    }
}
