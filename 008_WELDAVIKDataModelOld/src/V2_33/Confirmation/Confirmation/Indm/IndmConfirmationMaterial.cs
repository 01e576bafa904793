/*
 * Records one material line of a confirmation: the referenced material, quantity and unit, batch
 * and serial numbers, warehouse, and flags for billing, stock ownership and install, dismantle,
 * replace or scrap state. A material row can belong to a resource allocation in two roles. As an
 * actual it uses IndmActualResourceAllocationId, and as a plan it uses
 * IndmPlanResourceAllocationId. GetParent spells out both roles for both the project and service
 * allocation types. GetChildItems points to attachments keyed by IndmConfirmationMaterialId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules
    {
        public IndmConfirmationMaterial()
        {
            // The defaults describe billable, installed material that is not customer stock,
            // dismantled, replaced or scrapped, typed as a productive plan entry with volume zero.
            IndmBillable = true;
            IndmIsCustomerStock = false;
            IndmIsDismantled = false;
            IndmIsInstalled = true;
            IndmIsReplaced = false;
            IndmIsScrapped = false;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            IndmVolume = 0m;
        }

        public string IndmBatchNumber { get; set; }

        public bool IndmBillable { get; set; }

        public string IndmExternalReferenceId { get; set; }

        /// <summary>
        /// The state flags are nullable even though the constructor gives each one a value, so
        /// assigned or deserialized data can still leave any of them null.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }

        public bool? IndmIsDismantled { get; set; }

        public bool? IndmIsInstalled { get; set; }

        public bool? IndmIsReplaced { get; set; }

        public bool? IndmIsScrapped { get; set; }

        public GedmLocalReference IndmMaterial { get; set; }

        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmSerialNoDismantled { get; set; }

        public string IndmSerialNoInstalled { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// The volume is a decimal here, while IndmConfirmationObject keeps its volume as a long.
        /// </summary>
        public decimal? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        public string IndmWarehouse { get; set; }

        public string IndmWarehouseDetail { get; set; }

        /// <summary>
        /// These are the id twins of the unit and material references. Both are left out of compare
        /// and export, while the GedmLocalReference properties above are not.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmVolumeUnitId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmMaterialId { get; set; }

        /// <summary>
        /// This is the actual-role key, and its Relationship names IndmMaterialActuals. The
        /// plan-role key below names IndmMaterialPlan, so the same allocation type owns two
        /// distinct collections of materials.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialActuals")]
        public string IndmActualResourceAllocationId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialPlan")]
        public string IndmPlanResourceAllocationId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true),
            };
        }

        /// <summary>
        /// Returns four rules that pair each key, actual and plan, with each of the project and
        /// service allocation types, giving 2 × 2 combinations.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true),
            };
        }
    }
}
