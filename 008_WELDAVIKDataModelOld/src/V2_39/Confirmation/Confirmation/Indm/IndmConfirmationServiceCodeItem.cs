/*
 * Stores one service code entry of a resource allocation's IndmServiceCodeList, with a sort
 * position. The code is held twice: as a GedmLocalReference and as the IndmServiceCodeId string,
 * which carries the Reference to IsdmConfigurationServiceCode and is left out of compare and
 * export. The link to its owning allocation is the IndmConfirmationResourceAllocationId key,
 * paired with a navigation property that is kept out of JSON. The navigation rules give the item
 * no children and resolve its parent through either concrete allocation type using that same key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// IndmConfirmationServiceCodeItem table
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// IndmConfirmationServiceCodeItem constructor
        /// </summary>
        public IndmConfirmationServiceCodeItem()
        {
            // Assigning 0 matches the default of this non-nullable int, so a new item holds
            // position 0 until a value is set.
            IndmSortSequence = 0;
        }
        /// <summary>
        /// Pořadí
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Kód činnosti(Isdm konfigurace)
        /// </summary>
        public GedmLocalReference IndmServiceCode { get; set; }

        /// <summary>
        /// Kód činnosti(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationServiceCode))]
        public string IndmServiceCodeId { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance(Isdm potvrzení)
        /// </summary>
        [Relationship("IndmConfirmationResourceAllocation", "IndmServiceCodeList")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }


        /// <summary>
        /// Configure navigation items for childs
        /// </summary>
        /// <returns></returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // The item has no nested children, and the method returns null rather than an empty
            // collection, so any caller enumerating this result has to check for null first.
            return null;
        }

        /// <summary>
        /// Configure navigation items for parrents
        /// </summary>
        /// <returns></returns>
        public ICollection<NavigationRule> GetParent()
        {
            // There is one parent rule for each concrete allocation type, and both read the same
            // IndmConfirmationResourceAllocationId column, so an item can sit under either a
            // project allocation or a service allocation.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true)
            };
        }
    }
}
