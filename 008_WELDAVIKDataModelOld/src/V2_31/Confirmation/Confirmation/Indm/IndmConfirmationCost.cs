/*
 * Records one cost line of a confirmation: an amount, a factor, a currency, a cost base and a
 * type, plus an optional note and attached documents. A cost can hang under a confirmation object
 * (via IndmConfirmationObjectId) or under a resource allocation (via
 * IndmConfirmationResourceAllocationId). JsonIgnore keeps the object reference paired with each
 * key out of the serialized form. GetParent lists the object link once and the allocation link for
 * both the project and the service type. GetChildItems points attachments back through
 * IndmAttachment.IndmConfirmationCostId.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// IndmActualCostFactor defaults to 1 while IndmCosts starts at zero; the text fields start
        /// empty rather than null, and the two local references stay null.
        /// </summary>
        public IndmConfirmationCost()
        {
            IndmActualCostFactor = 1;
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            IndmCosts = decimal.Zero;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
        }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Stored as a whole number, whereas IndmCosts is a decimal.
        /// </summary>
        public int IndmActualCostFactor { get; set; }
        public GedmLocalReference IndmConfigurationCostType { get; set; }
        public string IndmCostBase { get; set; }
        public string IndmCostCurrency { get; set; }
        public string IndmCostType { get; set; }
        public GedmLocalReference IndmCostUnit { get; set; }
        public decimal IndmCosts { get; set; }
        public string IndmNote { get; set; }

        /// <summary>
        /// This nameof and the one on IndmConfirmationObjectId must name existing collections,
        /// IndmCosts on each parent type, so renaming either collection breaks compilation.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// String keys kept beside IndmCostUnit and IndmConfigurationCostType; unlike those
        /// references, both keys carry ExportIgnore and CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmCostUnitId { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfigurationCostTypeId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationCostId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost), true)
            };
        }
    }
}
