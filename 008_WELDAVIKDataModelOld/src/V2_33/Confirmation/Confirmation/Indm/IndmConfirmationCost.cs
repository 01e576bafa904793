/*
 * Records one cost line of a confirmation: an amount in IndmCosts with currency, base, type, an
 * integer factor and attached documents. A cost can sit under an IndmConfirmationObject or under a
 * resource allocation, and the class keeps both foreign keys side by side. GetParent therefore
 * lists the object plus the project and service allocation types as possible parents. Attachments
 * link back through IndmConfirmationCostId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules
    {
        public IndmConfirmationCost()
        {
            // The factor starts at 1 and the amount at 0, so a fresh cost is a zero amount at
            // factor one. The id strings, which are not set here, stay null.
            IndmActualCostFactor = 1;
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            IndmCosts = 0m;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
        }

        public int IndmActualCostFactor { get; set; }

        /// <summary>
        /// This is the local reference for the cost type. Its plain id twin,
        /// IndmConfigurationCostTypeId below, carries CompareIgnore and ExportIgnore, while this
        /// reference does not.
        /// </summary>
        public GedmLocalReference IndmConfigurationCostType { get; set; }

        public string IndmCostBase { get; set; }

        public string IndmCostCurrency { get; set; }

        public string IndmCostType { get; set; }

        public GedmLocalReference IndmCostUnit { get; set; }

        public decimal IndmCosts { get; set; }

        public string IndmNote { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationResourceAllocation", "IndmCosts")]
        public string IndmConfirmationResourceAllocationId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// This is the second possible parent key. Its Relationship names IndmCosts, the collection
        /// on IndmConfirmationObject that holds these rows.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationObject", "IndmCosts")]
        public string IndmConfirmationObjectId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmCostUnitId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfigurationCostTypeId { get; set; }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationCostId", true),
            };
        }

        /// <summary>
        /// Returns three rules: one to the confirmation object by IndmConfirmationObjectId, and two
        /// to the project and service allocation types, which share
        /// IndmConfirmationResourceAllocationId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), "IndmConfirmationObjectId", typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationCost), true),
            };
        }
    }
}
