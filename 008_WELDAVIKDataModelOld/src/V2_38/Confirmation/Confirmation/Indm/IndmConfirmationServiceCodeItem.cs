/*
 * Models one service code booked on a confirmation resource allocation, with a sort position, a
 * local reference to the code and the string key of an IsdmConfigurationServiceCode. The
 * allocation lists it in IndmServiceCodeList. Its navigation rules declare no children and two
 * possible parents, both reached through IndmConfirmationResourceAllocationId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
    {
        public IndmConfirmationServiceCodeItem()
        {
            IndmSortSequence = 0;
        }

        public int IndmSortSequence { get; set; }

        public GedmLocalReference IndmServiceCode { get; set; }

        /// <summary>
        /// The Reference attribute ties this key to IsdmConfigurationServiceCode, while the
        /// serialized link is IndmServiceCode.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(IsdmConfigurationServiceCode))]
        public string IndmServiceCodeId { get; set; }

        [Relationship("IndmConfirmationResourceAllocation", "IndmServiceCodeList")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Returns null, not an empty collection, so callers must check for null before iterating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Both rules use the same key, so either a project allocation or a service allocation can
        /// be the parent; isCollection marks this item as one of many under it.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem),
                    isCollection: true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem),
                    isCollection: true)
            };
        }
    }
}
