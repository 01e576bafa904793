/*
 * A line item of a service request. It adds material and volume-unit configuration links and the
 * key back to the owning request. In navigation it is a leaf, with no children and one parent.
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
    public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Each configuration reference is paired with the id string below it, which carries
        /// ExportIgnore and CompareIgnore.
        /// </summary>
        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationMaterial IsdmMaterial { get; set; }

        [ExportIgnore(true), CompareIgnore]
        public string IsdmMaterialId { get; set; }

        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

        [ExportIgnore(true), CompareIgnore]
        public string IsdmVolumeUnitId { get; set; }

        /// <summary>
        /// The Relationship attribute ties this key to the request's IsdmItems collection through
        /// nameof, so a rename of either is caught at compile time.
        /// </summary>
        [Relationship(nameof(IsdmServiceRequest), property: nameof(ServiceRequest.Isdm.IsdmServiceRequest.IsdmItems)), CompareIgnore, ExportIgnore(true)]
        public string IsdmServiceRequestId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the back-reference out of JSON, which stops recursion when a request is
        /// serialized with its items.
        /// </summary>
        [ExportIgnore(true), JsonIgnore, CompareIgnore, NavigationIgnore(true)]
        public IsdmServiceRequest IsdmServiceRequest { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Same rule shape as for attachments: parent type, key name, this child type and the flag
        /// true.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestItem), true)
            };
        }
    }
}
