/*
 * Records one service code on a confirmation resource allocation and points at a configuration
 * service code by id. Its navigation rules give a project resource allocation or a service
 * resource allocation as the parent.
 */
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    [CreateUpdate()]
    [Schema("Confirmation")]
    public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
    {
        public IndmConfirmationServiceCodeItem()
        {
            IndmSortSequence = 0;
        }

        public int IndmSortSequence { get; set; }

        public GedmLocalReference IndmServiceCode { get; set; }

        /// <summary>
        /// The Reference attribute declares that this id refers to an IsdmConfigurationServiceCode
        /// entry.
        /// </summary>
        [CompareIgnore][ExportIgnore]
        [Reference(typeof(IsdmConfigurationServiceCode))]
        public string IndmServiceCodeId { get; set; }

        [Relationship("IndmConfirmationResourceAllocation", "IndmServiceCodeList")]
        [CompareIgnore][ExportIgnore]
        public string IndmConfirmationResourceAllocationId { get; set; }
        /// <summary>
        /// JsonIgnore keeps the parent allocation out of the item's JSON.
        /// </summary>
        [NavigationIgnore]   [JsonIgnore]  [CompareIgnore][ExportIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null before iterating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Both rules use IndmConfirmationResourceAllocationId, so one key serves whichever of the
        /// two allocation types owns the item.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new List<NavigationRule> { new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationServiceCodeItem), true), new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationServiceCodeItem), true) };
        }
    }
}
