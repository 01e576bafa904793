/*
 * Records a material line of a confirmation: the material reference, volume and unit, a billing
 * flag, dismantled and installed serial numbers, and flags for customer stock, dismantling,
 * installing, replacing and scrapping. A material belongs either to an allocation's actuals
 * through IndmActualResourceAllocationId or to its plan through IndmPlanResourceAllocationId.
 * Those keys match the IndmMaterialActuals and IndmMaterialPlan collections named in the
 * Relationship attributes. GetParent therefore returns four rules, each key crossed with the
 * project and service allocation types. GetChildItems links attachments back through
 * IndmAttachment.IndmConfirmationMaterialId.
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
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// IndmIsInstalled is the only flag that defaults to true; the other flags start false, the
        /// object type starts as Plan, the type as Productive and the volume at 0.
        /// </summary>
        public IndmConfirmationMaterial()
        {
            IndmBillable = false;
            IndmIsCustomerStock = false;
            IndmIsDismantled = false;
            IndmIsInstalled = true;
            IndmIsReplaced = false;
            IndmIsScrapped = false;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            IndmVolume = 0;
        }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public bool IndmBillable { get; set; }
        public string IndmExternalReferenceId { get; set; }
        /// <summary>
        /// These flags are nullable, so one set to null after construction reads as unknown rather
        /// than false; IndmBillable, by contrast, is a plain bool.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }
        public bool? IndmIsDismantled { get; set; }
        public bool? IndmIsInstalled { get; set; }
        public bool? IndmIsReplaced { get; set; }
        public bool? IndmIsScrapped { get; set; }
        public GedmLocalReference IndmMaterial { get; set; }
        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum member's name, not its number, so renaming a member
        /// of IndmConfirmationObjectType changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmSerialNoDismantled { get; set; }
        public string IndmSerialNoInstalled { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Decimal, so fractional volumes such as 2.5 are kept; IndmConfirmationObject stores its
        /// volume as a whole number instead.
        /// </summary>
        public decimal? IndmVolume { get; set; }
        public GedmLocalReference IndmVolumeUnit { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmVolumeUnitId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmMaterialId { get; set; }

        /// <summary>
        /// Each of the two allocation keys gets its own pair of rules in GetParent, so adding
        /// another allocation type means adding a row for both keys.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialActuals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmMaterialPlan))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationMaterialId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation),nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmPlanResourceAllocationId), typeof(IndmConfirmationMaterial), true)
            };
        }
    }
}
