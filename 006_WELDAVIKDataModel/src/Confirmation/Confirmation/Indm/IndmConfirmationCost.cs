/*
 * Records one cost line of a confirmation, with an amount, currency, cost base, cost type and
 * factor, plus attachments held in IndmDocuments. A cost line can hang under a confirmation object
 * or under a resource allocation. GetParent lists both routes with the same key names the
 * Relationship attributes use. The GedmLocalReference properties IndmCostUnit and
 * IndmConfigurationCostType sit beside string ids marked as References to the quantity-unit and
 * cost-type configuration types.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema(Schemas.Confirmation)]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// This is the only attachment collection among these types that carries an Update
        /// conflict-resolution rule for import.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// IndmActualCostFactor starts at 1 rather than 0, and every string starts empty rather
        /// than null.
        /// </summary>
        public IndmConfirmationCost()
        {
            IndmActualCostFactor = 1;
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            IndmCosts = 0;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
            IndmIsDeleted = false;
        }

        public int IndmActualCostFactor { get; set; }

        public GedmLocalReference IndmConfigurationCostType { get; set; }

        public string IndmCostBase { get; set; }

        public string IndmCostCurrency { get; set; }

        public string IndmCostType { get; set; }

        public GedmLocalReference IndmCostUnit { get; set; }

        public decimal IndmCosts { get; set; }
        
        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework mapping, and the constructor
        /// starts it at false.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false), CompareIgnore, RepositoryIgnore, NotMapped]
        public bool IndmIsDeleted { set; get; }

        public string IndmNote { get; set; }

        /// <summary>
        /// nameof(IndmCosts) yields the string "IndmCosts", the same name as the cost collection on
        /// IndmConfirmationObject.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmCosts)), CompareIgnore, ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        [Relationship(nameof(IndmConfirmationObject), nameof(IndmCosts)), CompareIgnore, ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        [Reference(typeof(IsdmConfigurationQuantityUnit)), ExportIgnore(true), CompareIgnore]
        public string IndmCostUnitId { get; set; }

        [Reference(typeof(IsdmConfigurationCostType)), ExportIgnore(true), CompareIgnore]
        public string IndmConfigurationCostTypeId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments point back to a cost line through IndmConfirmationCostId.
            return new[] { new NavigationRule(typeof(IndmAttachment), "IndmConfirmationCostId", true) };
        }

        /// <summary>
        /// Gives three parent routes: the confirmation object through IndmConfirmationObjectId, and
        /// the project and service resource allocation types, both through
        /// IndmConfirmationResourceAllocationId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject),
                    "IndmConfirmationObjectId",
                    typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    "IndmConfirmationResourceAllocationId",
                    typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    "IndmConfirmationResourceAllocationId",
                    typeof(IndmConfirmationCost), true),
            };
        }
    }
}
