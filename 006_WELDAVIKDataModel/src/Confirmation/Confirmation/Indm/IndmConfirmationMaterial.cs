/*
 * Records one material line of a confirmation: which material, how much, the batch, serials and
 * warehouse, and whether it was installed, dismantled, replaced or scrapped. A material belongs to
 * a resource allocation either as an actual or as a plan entry, each held in its own key and
 * navigation pair. GetParent spreads these two keys across the project and service allocation
 * types. GetChildItems points attachments back here through IndmConfirmationMaterialId. The enum
 * properties travel as their names in JSON through StringEnumConverter.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema(Schemas.Confirmation)]
    [CreateUpdate]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Several nullable flags get concrete starting values, so a new material reads as billable
        /// and installed, and not customer stock, dismantled, replaced or scrapped. The object type
        /// starts as Plan, the type as Productive and the volume at zero.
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
        /// Nullable, so null stays distinct from the false the constructor sets.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework mapping, and it also carries
        /// CompareIgnore and RepositoryIgnore.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false), CompareIgnore, RepositoryIgnore, NotMapped]
        public bool IndmIsDeleted { set; get; }
        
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
        /// Nullable decimal, though the constructor starts it at decimal.Zero.
        /// </summary>
        public decimal? IndmVolume { get; set; }
        
        public GedmLocalReference IndmVolumeUnit { get; set; }
        
        public string IndmWarehouse { get; set; }

        public string IndmWarehouseDetail { get; set; }
        
        /// <summary>
        /// These id strings carry the Reference target types, next to the GedmLocalReference
        /// properties IndmVolumeUnit and IndmMaterial.
        /// </summary>
        [Reference(typeof(IsdmConfigurationQuantityUnit)), ExportIgnore(true), CompareIgnore]
        public string IndmVolumeUnitId { get; set; }

        [Reference(typeof(IsdmConfigurationMaterial)), ExportIgnore(true), CompareIgnore]
        public string IndmMaterialId { get; set; }

        
        
        /// <summary>
        /// The actual and plan links name the same parent type but different parent collections,
        /// "IndmMaterialActuals" and "IndmMaterialPlan".
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmMaterialActuals"), CompareIgnore, ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmMaterialPlan"), CompareIgnore, ExportIgnore(true)]
        public string IndmPlanResourceAllocationId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }



        public ICollection<NavigationRule> GetChildItems()
        {
            return new[] { new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true) };
        }

        /// <summary>
        /// Returns four rules: each of the two keys paired with each of the two allocation types,
        /// project and service.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    "IndmActualResourceAllocationId",
                    typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    "IndmActualResourceAllocationId",
                    typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    "IndmPlanResourceAllocationId",
                    typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    "IndmPlanResourceAllocationId",
                    typeof(IndmConfirmationMaterial), true),
            };
        }
    }
}
