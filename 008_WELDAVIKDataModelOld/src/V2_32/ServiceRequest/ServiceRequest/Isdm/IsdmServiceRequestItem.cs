using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Isdm
{
    /// <summary>
    /// Line item of a service request; material and unit are linked references, and the ids below
    /// hold the keys.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Das Material der Position.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationMaterial IsdmMaterial { get; set; }

        /// <summary>
        /// Die Mengeneinheit der Position.
        /// DoNotRemove.
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

        /// <summary>
        /// Die Id des Materials der Position.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmMaterialId { get; set; }

        /// <summary>
        /// Die Id der Mengeneinheit der Position.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmVolumeUnitId { get; set; }

        /// <summary>
        /// Die Id des Serviceauftrages.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// Back-reference to the owning request; it is left out of JSON, comparison, navigation and
        /// export, so serialising a request does not loop through its items.
        /// </summary>
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        #region INavigationRules

        /// <summary>
        /// Items are leaves, so null is returned here.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Gibt die Liste der Verweise in der Datenhierarchie nach oben zurück.
        /// </summary>
        /// <returns><see cref="NavigationRule" /> or null if no NavigationRule exist</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // Navigates up to the request through IsdmServiceRequestId; keep this property name in
            // step with the Relationship attribute above.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId), typeof(IsdmServiceRequestItem), true)
            };
        }

        #endregion

        /// <summary>
        /// Leerer Standard-Konstruktor.
        /// </summary>
        public IsdmServiceRequestItem()
        {
        }
    }
}
