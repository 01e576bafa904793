/*
 * Describes material confirmed against a resource allocation: which material, how much in which
 * unit, batch and serial numbers, warehouse, and whether it was installed, dismantled, replaced,
 * scrapped or taken from customer stock. It can belong to an allocation as planned or as actual
 * material through two separate ids. Their Relationship attributes tie each id to a different
 * collection on the allocation. GetParent therefore lists four rules, one for every pairing of
 * those two ids with the project and service allocation types. GetChildItems links attachments
 * through IndmConfirmationMaterialId.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules
    {
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
        public IndmConfirmationMaterial()
        {
            // The defaults describe billable, installed, productive plan material with a zero
            // volume. Every nullable flag gets a value here, so null appears only when it is set
            // later, for instance by deserialization.
            this.IndmBillable = true;
            this.IndmIsCustomerStock = false;
            this.IndmIsDismantled = false;
            this.IndmIsInstalled = true;
            this.IndmIsReplaced = false;
            this.IndmIsScrapped = false;
            this.IndmObjectType = IndmConfirmationObjectType.Plan;
            this.IndmType = IndmConfirmationType.Productive;
            this.IndmVolume = 0m;
        }

        public string IndmBatchNumber { get; set; }
        public bool IndmBillable { get; set; }
        public string IndmExternalReferenceId { get; set; }
        /// <summary>
        /// These status flags are nullable, so besides true and false they can hold no value at
        /// all.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }
        public bool? IndmIsDismantled { get; set; }
        public bool? IndmIsInstalled { get; set; }
        public bool? IndmIsReplaced { get; set; }
        public bool? IndmIsScrapped { get; set; }

        public GedmLocalReference IndmMaterial { get; set; }
        public string IndmNote { get; set; }
        /// <summary>
        /// Newtonsoft's StringEnumConverter writes this to JSON as the enum member name rather than
        /// its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmSerialNoDismantled { get; set; }
        public string IndmSerialNoInstalled { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }
        /// <summary>
        /// A nullable decimal, which allows fractional quantities, unlike the long? volume on
        /// IndmConfirmationObject.
        /// </summary>
        public decimal? IndmVolume { get; set; }
        public GedmLocalReference IndmVolumeUnit { get; set; }
        public string IndmWarehouse { get; set; }
        public string IndmWarehouseDetail { get; set; }

        /// <summary>
        /// Plain id strings that sit beside the IndmVolumeUnit and IndmMaterial references. Unlike
        /// the references, they carry ExportIgnore and CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmVolumeUnitId { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmMaterialId { get; set; }
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialActuals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }
        /// <summary>
        /// Planned material links through this id to the allocation's IndmMaterialPlan collection,
        /// while IndmActualResourceAllocationId above links to IndmMaterialActuals.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialPlan))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanResourceAllocationId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationMaterialId))
            };
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial)),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial)),
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial)),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial))
            };
        }
    }
}
