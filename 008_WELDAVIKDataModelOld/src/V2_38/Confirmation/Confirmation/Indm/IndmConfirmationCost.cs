/*
 * Models one cost entry recorded during confirmation: amount, currency, base, cost type, factor
 * and unit, with attached documents as children. An entry can sit under a confirmation object or a
 * resource allocation, each linked by a nullable id plus a JSON-ignored navigation property.
 * GetParent returns three rules, with the resource allocation id appearing twice for the project
 * and service types. GetChildItems returns the attachment rule that matches IndmDocuments.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// 工事実施コスト
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// The defaults are a factor of 1, an amount of 0 and empty strings. The GedmLocalReference
        /// fields and all ids stay null.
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

        /// <summary>
        /// The factor is an int, so it holds whole numbers only, while the IndmCosts amount is a
        /// decimal.
        /// </summary>
        public int IndmActualCostFactor { get; set; }
        /// <summary>
        /// Local reference objects for the cost type and the unit. The matching id strings,
        /// IndmConfigurationCostTypeId and IndmCostUnitId, carry Reference attributes to the
        /// configuration types.
        /// </summary>
        public GedmLocalReference IndmConfigurationCostType { get; set; }
        public string IndmCostBase { get; set; }
        public string IndmCostCurrency { get; set; }
        public string IndmCostType { get; set; }
        public GedmLocalReference IndmCostUnit { get; set; }
        public decimal IndmCosts { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework model, so it appears only in JSON,
        /// read through the converter constructed with false.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }
        public string IndmNote { get; set; }

        /// <summary>
        /// Links to the IndmConfirmationResourceAllocation.IndmCosts collection on the allocation
        /// side.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation? IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Links to the IndmConfirmationObject.IndmCosts collection.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationObjectId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationObject? IndmConfirmationObject { get; set; }

        /// <summary>
        /// Tagged with a Reference to IsdmConfigurationQuantityUnit, the general quantity unit type
        /// rather than a cost-specific one.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string? IndmCostUnitId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(IsdmConfigurationCostType))]
        public string? IndmConfigurationCostTypeId { get; set; }
        /// <summary>
        /// Attachments point back here through IndmAttachment.IndmConfirmationCostId, the key that
        /// GetChildItems uses.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationCostId))
            };
        }

        /// <summary>
        /// Three rules over two id properties: the object id, and the resource allocation id
        /// resolved against both the project and the service allocation types.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(IndmConfirmationObject),
                    nameof(IndmConfirmationCost.IndmConfirmationObjectId),
                    typeof(IndmConfirmationCost)),
                new NavigationRule(
                    typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId),
                    typeof(IndmConfirmationCost)),
                new NavigationRule(
                    typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId),
                    typeof(IndmConfirmationCost))
            };
        }
    }
}
