/*
 * Holds one material line of a confirmation as a plain property bag, with defaults set in the
 * constructor. Each link to a resource allocation is kept twice. One copy is a string id whose
 * Relationship attribute names the allocation's IndmMaterialActuals or IndmMaterialPlan
 * collection. The other is an object reference marked JsonIgnore, so only the id travels in JSON.
 * GetChildItems and GetParent describe the links for navigation: attachments below a material
 * line, and project and service allocations above it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    [CreateUpdate]
    [Schema(name: "Confirmation")]
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Sets defaults so a new line is billable and installed, with every other flag false, zero
        /// volume, object type Plan and type Productive. IndmIsCustomerStock, IndmIsDismantled,
        /// IndmIsInstalled, IndmIsReplaced, IndmIsScrapped and IndmVolume are nullable, so a fresh
        /// instance holds false or 0 in them rather than null.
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
            IndmVolume = 0;
            IndmIsDeleted = false;
        }

        public string IndmBatchNumber { get; set; }

        public bool IndmBillable { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmVolumeUnitId { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationMaterial))]
        public string IndmMaterialId { get; set; }

        /// <summary>
        /// Id of the allocation whose IndmMaterialActuals collection holds this line; the first two
        /// parent rules in GetParent match on it.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialActuals))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmActualResourceAllocationId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        [NavigationIgnore(true)]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Id of the allocation whose IndmMaterialPlan collection holds this line; the last two
        /// parent rules in GetParent match on it.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialPlan))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmPlanResourceAllocationId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        [NavigationIgnore(true)]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        public string IndmExternalReferenceId { get; set; }

        public bool? IndmIsCustomerStock { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the database mapping, so it lives only on the object
        /// and in its JSON form.
        /// </summary>
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        public bool IndmIsDeleted { get; set; }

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
        /// Nullable, but the constructor sets it to 0, so it is null only when set so explicitly or
        /// by deserialisation.
        /// </summary>
        public decimal? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        public string IndmWarehouse { get; set; }

        public string IndmWarehouseDetail { get; set; }

        /// <summary>
        /// Starts as an empty list, so attachments can be added without a null check.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems()
        {
            // The foreign key on IndmAttachment is given as a plain string, so the compiler will
            // not catch a rename of it. The returned array is fixed size, so Add through
            // ICollection throws NotSupportedException.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // One rule for each pairing of allocation type and key: project and service
            // allocations, each reached through the actual id and through the plan id, which gives
            // four rules.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true)
            };
        }
    }
}
