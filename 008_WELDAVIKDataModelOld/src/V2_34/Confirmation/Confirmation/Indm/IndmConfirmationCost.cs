/*
 * Records a cost line in the confirmation schema: an amount, currency, base and type, with
 * attached documents. A cost can hang under a confirmation object or under a resource allocation,
 * so it carries two separate parent ids. GetParent lists three parents: the object through
 * IndmConfirmationObjectId, and the project and service allocation types through
 * IndmConfirmationResourceAllocationId. Its only children are attachments, linked back by
 * IndmConfirmationCostId.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules
    {
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
        public IndmConfirmationCost()
        {
            // The factor starts at 1 and the amount at zero. The text fields start empty rather
            // than null, while the two GedmLocalReference properties stay null.
            this.IndmActualCostFactor = 1;
            this.IndmCostBase = string.Empty;
            this.IndmCostCurrency = string.Empty;
            this.IndmCosts = decimal.Zero;
            this.IndmCostType = string.Empty;
            this.IndmNote = string.Empty;
        }

        public int IndmActualCostFactor { get; set; }
        /// <summary>
        /// Each local reference is paired with a plain id string further down
        /// (IndmConfigurationCostTypeId, IndmCostUnitId). Those id strings carry ExportIgnore and
        /// CompareIgnore, which the reference objects themselves do not.
        /// </summary>
        public GedmLocalReference IndmConfigurationCostType { get; set; }

        public string IndmCostBase { get; set; }
        public string IndmCostCurrency { get; set; }
        public string IndmCostType { get; set; }
        public GedmLocalReference IndmCostUnit { get; set; }
        /// <summary>
        /// A decimal, so amounts keep exact decimal fractions. The currency is held separately as
        /// free text in IndmCostCurrency.
        /// </summary>
        public decimal IndmCosts { get; set; }
        public string IndmNote { get; set; }
        /// <summary>
        /// The Relationship attribute ties this id to the IndmCosts collection of
        /// IndmConfirmationResourceAllocation. The navigation property below is JSON-ignored, so
        /// only the id appears in serialized form.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmCostUnitId { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfigurationCostTypeId { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationCostId))
            };
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmConfirmationCost)),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost)),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost))
            };
        }
    }
}
