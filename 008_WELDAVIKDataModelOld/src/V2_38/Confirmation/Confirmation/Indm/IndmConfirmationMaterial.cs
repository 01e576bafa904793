/*
 * Describes one material line of a confirmation: batch and serial numbers, warehouse, quantity
 * with a unit reference, and flags for installed, dismantled, replaced, scrapped or customer
 * stock. Each row sits under a resource allocation through one of two string keys, the actual key
 * or the plan key. These keys match the allocation's IndmMaterialActuals and IndmMaterialPlan
 * collections, and GetParent exposes the same keys for lookups. GetChildItems links attached
 * documents back by IndmConfirmationMaterialId. Reference objects such as IndmMaterial sit next to
 * plain Id strings whose Reference attribute names the configuration type.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// New rows start billable, installed, not customer stock, not dismantled, replaced or
        /// scrapped, with zero volume and the Plan and Productive enum values. The nullable flags
        /// therefore start non-null and are null only if set so later.
        /// </summary>
        public IndmConfirmationMaterial()
        {
            this.IndmBillable = true;
            this.IndmIsCustomerStock = false;
            this.IndmIsDismantled = false;
            this.IndmIsInstalled = true;
            this.IndmIsReplaced = false;
            this.IndmIsScrapped = false;
            this.IndmObjectType = IndmConfirmationObjectType.Plan;
            this.IndmType = IndmConfirmationType.Productive;
            this.IndmVolume = decimal.Zero;
            this.IndmIsDeleted = false;
        }

        public string IndmBatchNumber { get; set; }

        public bool IndmBillable { get; set; }

        public string IndmExternalReferenceId { get; set; }

        public bool? IndmIsCustomerStock { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the database mapping. The JSON converter is built with
        /// false as its argument, and the constructor also starts it at false.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), new object[] { false })]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        public bool? IndmIsDismantled { get; set; }

        public bool? IndmIsInstalled { get; set; }

        public bool? IndmIsReplaced { get; set; }

        public bool? IndmIsScrapped { get; set; }

        public GedmLocalReference IndmMaterial { get; set; }

        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum by member name, so renaming a member changes the
        /// JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmSerialNoDismantled { get; set; }

        public string IndmSerialNoInstalled { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        public decimal? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        public string IndmWarehouse { get; set; }

        public string IndmWarehouseDetail { get; set; }


        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmVolumeUnitId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationMaterial))]
        public string IndmMaterialId { get; set; }

        /// <summary>
        /// The relationship names are string literals, so the compiler will not catch a rename of
        /// IndmMaterialActuals on the allocation class. IndmPlanResourceAllocationId below depends
        /// on IndmMaterialPlan in the same way.
        /// </summary>
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialActuals")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// JsonIgnore leaves this navigation object out of JSON, so only the Id string above is
        /// serialized.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialPlan")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        /// <summary>
        /// Returns a new one-element array on each call. Because it is a fixed-size array, Add on
        /// the returned collection throws NotSupportedException.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true)
            };
        }

        /// <summary>
        /// Pairs each of the two allocation types, project and service, with each of the two
        /// foreign keys. That gives four rules, so a row can be reached from whichever allocation
        /// and collection holds it.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),

                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true),
            };
        }
    }
}
