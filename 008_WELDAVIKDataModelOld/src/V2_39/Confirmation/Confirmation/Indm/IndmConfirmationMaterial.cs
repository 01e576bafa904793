/*
 * Models a material line of a confirmation. It records batch, warehouse, serial numbers for
 * installed and dismantled parts, quantity with its unit, and flags for billing, customer stock,
 * installation, dismantling, replacement and scrapping. A material links to a resource allocation
 * in one of two roles, actual or planned, each with its own id. GetParent therefore lists four
 * rules: the project and service allocation types under each of the two keys. Attached documents
 * hang under it through IndmConfirmationMaterialId, and IndmIsDeleted is a transient, unmapped
 * flag.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Billable and installed start true and the other flags start false. The object type
        /// starts as Plan, the type as Productive and the volume as zero, so the nullable members
        /// begin with values rather than null.
        /// </summary>
        public IndmConfirmationMaterial()
        {
            IndmBillable = true;
            IndmIsCustomerStock = false;
            IndmIsDismantled = false;
            IndmIsInstalled = true;
            IndmIsReplaced = false;
            IndmIsScrapped = false;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            IndmVolume = decimal.Zero;
            IndmIsDeleted = false;
        }

        public string IndmBatchNumber { get; set; }
        public bool IndmBillable { get; set; }
        public string IndmExternalReferenceId { get; set; }
        /// <summary>
        /// This and the other nullable flags get defaults in the constructor, so null only appears
        /// when it is set or deserialised.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework model, so it is never a stored
        /// column.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }
        public bool? IndmIsDismantled { get; set; }
        public bool? IndmIsInstalled { get; set; }
        public bool? IndmIsReplaced { get; set; }
        public bool? IndmIsScrapped { get; set; }
        /// <summary>
        /// Paired with IndmMaterialId below, whose Reference attribute names
        /// IsdmConfigurationMaterial; IndmVolumeUnit is paired the same way with IndmVolumeUnitId.
        /// </summary>
        public GedmLocalReference IndmMaterial { get; set; }
        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes the object type to JSON by its name; the IndmType property
        /// below is treated the same way.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }
        public string IndmSerialNoDismantled { get; set; }
        public string IndmSerialNoInstalled { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }
        /// <summary>
        /// Nullable, although the constructor sets it to zero.
        /// </summary>
        public decimal? IndmVolume { get; set; }
        public GedmLocalReference IndmVolumeUnit { get; set; }
        public string IndmWarehouse { get; set; }
        public string IndmWarehouseDetail { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmVolumeUnitId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationMaterial))]
        public string IndmMaterialId { get; set; }


        /// <summary>
        /// Id for the allocation that lists this material among its actuals, through the
        /// IndmMaterialActuals collection.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialActuals")]
        public string IndmActualResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [ExportIgnore]
        [CompareIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }


        /// <summary>
        /// Id for the allocation that lists this material in its plan, through the IndmMaterialPlan
        /// collection; this is separate from the actuals link above.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialPlan")]
        public string IndmPlanResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [ExportIgnore]
        [CompareIgnore]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems() => new NavigationRule[]
        {
            new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true)
        };

        /// <summary>
        /// Each allocation type appears twice, once per key, because a material can reach its
        /// parent through either the actual or the plan link.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new NavigationRule[]
        {
            new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true),
            new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true),
            new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true),
            new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true)
        };
    }
}
