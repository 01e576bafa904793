/*
 * Holds one material line of a confirmation: a material reference, volume and unit, warehouse
 * details, serial numbers, and flags for billing, customer stock, installation, dismantling,
 * replacement and scrapping. One record can be tied to an allocation in two roles, as an actual
 * through IndmActualResourceAllocationId and as a plan through IndmPlanResourceAllocationId, and
 * each id names its own collection on the allocation. GetParent therefore returns four rules, the
 * two id properties times the project and service allocation types. Attachments are its only
 * navigation children.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules
    {
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public IndmConfirmationMaterial()
        {
            // Billable and installed start true and the other flags false; the record starts as a
            // productive plan line with volume zero.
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

        public bool IndmBillable { get; set; }

        public string IndmExternalReferenceId { get; set; }

        /// <summary>
        /// These flags are nullable, but the constructor sets each one, so null appears only when
        /// it is assigned or read in later.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }

        public bool? IndmIsDismantled { get; set; }

        public bool? IndmIsInstalled { get; set; }

        public bool? IndmIsReplaced { get; set; }

        public bool? IndmIsScrapped { get; set; }

        public GedmLocalReference IndmMaterial { get; set; }

        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum member's name, not its number, in JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmSerialNoDismantled { get; set; }

        public string IndmSerialNoInstalled { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Nullable decimal, so fractional volumes like 2.5 are kept; the confirmation object uses
        /// a whole-number volume instead.
        /// </summary>
        public decimal? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        public string IndmWarehouse { get; set; }

        public string IndmWarehouseDetail { get; set; }

        #region references

        /// <summary>
        /// Key strings for IndmVolumeUnit and IndmMaterial, skipped by export and comparison and
        /// carrying no Relationship attribute.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmVolumeUnitId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmMaterialId { get; set; }

        /// <summary>
        /// Actual role: names the allocation's IndmMaterialActuals collection.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialActuals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the object out of JSON; only the id above is written.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Plan role: names the allocation's IndmMaterialPlan collection, so the same material type
        /// fills two separate lists on the allocation.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialPlan))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        #endregion references

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationMaterialId), true),
            };
        }

        /// <summary>
        /// Four rules, in order: actual id with project, actual id with service, plan id with
        /// project, plan id with service.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true),
            };
        }
    }
}
