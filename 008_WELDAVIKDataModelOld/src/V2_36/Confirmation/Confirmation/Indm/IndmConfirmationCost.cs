using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Kosten für die Abwicklung
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Gets or sets IndmDocuments.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Cost records start as zero cost with a factor of one, so a multiplication of the factor
        /// by the costs leaves the amount unchanged until a real factor is set, e.g. 1 x 0.00 =
        /// 0.00.
        /// </summary>
        public IndmConfirmationCost()
        {
            // The factor is an integer, so fractional factors cannot be stored; a value of 1 is
            // the neutral default.
            IndmActualCostFactor = 1;
            // Base, currency and type start as empty strings, so an unset currency is an empty
            // string rather than null and is not a valid currency code.
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            // Costs is a decimal to keep monetary amounts exact; it begins at zero, never null,
            // because the property is not nullable.
            IndmCosts = decimal.Zero;
            IndmCostType = string.Empty;
            // Unit and configuration cost type references are not set here and stay null, as do
            // their separate id fields.
            IndmNote = string.Empty;
            // As on attachments, the deleted flag is left out of comparison and repository storage
            // and not mapped, so it only carries a deletion request through JSON, with false as
            // the converter's fallback for a null value.
            IndmIsDeleted = false;
        }


        /// <summary>
        /// Gets or sets IndmActualCostFactor.
        /// </summary>
        public int IndmActualCostFactor { get; set; }

        /// <summary>
        /// Gets or sets IndmConfigurationCostType.
        /// </summary>
        public GedmLocalReference IndmConfigurationCostType { get; set; }

        /// <summary>
        /// Gets or sets IndmCostBase.
        /// </summary>
        public string IndmCostBase { get; set; }

        /// <summary>
        /// Gets or sets IndmCostCurrency.
        /// </summary>
        public string IndmCostCurrency { get; set; }

        /// <summary>
        /// Gets or sets IndmCostType.
        /// </summary>
        public string IndmCostType { get; set; }

        /// <summary>
        /// Gets or sets IndmCostUnit.
        /// </summary>
        public GedmLocalReference IndmCostUnit { get; set; }

        /// <summary>
        /// Gets or sets IndmCosts.
        /// </summary>
        public decimal IndmCosts { get; set; }

        /// <summary>
        /// Gets or sets IndmIsDeleted.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore, RepositoryIgnore, NotMapped]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Gets or sets IndmNote.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationResourceAllocationId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmCosts))]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationResourceAllocation.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationObjectId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmCosts))]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationObjectId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationObject.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Gets or sets IndmCostUnitId.
        /// </summary>
        [CompareIgnore, ExportIgnore]
        public string IndmCostUnitId { get; set; }

        /// <summary>
        /// Gets or sets IndmConfigurationCostTypeId.
        /// </summary>
        [CompareIgnore, ExportIgnore]
        public string IndmConfigurationCostTypeId { get; set; }

        /// <inheritdoc />
        public ICollection<NavigationRule> GetChildItems() =>
            new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationCostId), true),
            };

        /// <inheritdoc />
        public ICollection<NavigationRule> GetParent() =>
            new[]
            {
                new NavigationRule(
                    typeof(IndmConfirmationObject),
                    nameof(IndmConfirmationObjectId),
                    typeof(IndmConfirmationCost),
                    true),
                new NavigationRule(
                    typeof(IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmConfirmationResourceAllocationId),
                    typeof(IndmConfirmationCost),
                    true),
                new NavigationRule(
                    typeof(IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmConfirmationResourceAllocationId),
                    typeof(IndmConfirmationCost),
                    true),
            };
    }
}
