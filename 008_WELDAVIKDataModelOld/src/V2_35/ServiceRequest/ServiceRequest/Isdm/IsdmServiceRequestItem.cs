namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Isdm
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
    using WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm;

    /// <summary>
    /// Represents the ServiceRequest extension DM item.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Gets or Sets IsdmMaterial .
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationMaterial IsdmMaterial { get; set; }

        /// <summary>
        /// Gets or Sets IsdmVolumeUnit .
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

        /// <summary>
        /// Gets or Sets IsdmMaterialId .
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmMaterialId { get; set; }

        /// <summary>
        /// Gets or Sets IsdmVolumeUnitId .
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmVolumeUnitId { get; set; }

        /// <summary>
        /// Gets or Sets IsdmServiceRequestId .
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// Gets or Sets IsdmServiceRequest.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        #region Navigation rules

        /// <summary>
        /// Gets a collection of child items.
        /// </summary>
        /// <returns>A child item collection.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null rather than an empty collection, so callers must check for null before
            // enumerating the children of this item.
            return null;
        }

        /// <summary>
        /// Gets a collection of parent items.
        /// </summary>
        /// <returns>A parent item collection.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // nameof keeps the key name in step with the IsdmServiceRequestId property if it is
            // renamed, unlike the string literals used in the confirmation classes.
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), nameof(this.IsdmServiceRequestId), typeof(IsdmServiceRequestItem), true),
            };
        }

        #endregion Navigation rules

    }
}
