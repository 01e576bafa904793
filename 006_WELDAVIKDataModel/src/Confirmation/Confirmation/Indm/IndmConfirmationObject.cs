/*
 * Records one confirmed stretch of work, with start and end, pause time, kind of work, volume,
 * distance and driver flag, and owns cost lines and attachments. It links to resource allocations
 * in three ways: as an actual, as a residual, and through IndmConfirmationResourceAllocations as
 * the plan those allocations name in their IndmPlanId. GetParent lists all three links across the
 * project and service allocation types. CanImportUtcOffset answers, for each offset property name,
 * whether that offset fits its timestamp, through an extension method on DateTimeOffset?.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using WELDAVIK.DataModel.Infrastructure.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema(Schemas.Confirmation)]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules, IExportDelete, IDateTimeOffsetValidation
    {
        /// <summary>
        /// Cost lines point back here through IndmConfirmationObjectId, the key GetChildItems names
        /// for IndmConfirmationCost.
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Defaults are not billable, not fixed, no cost permission, Worktime, Plan, Productive,
        /// volume zero and driver true. IndmHasCostPermission is nullable but starts at false.
        /// </summary>
        public IndmConfirmationObject()
        {
            IndmBillable = false;
            IndmFixed = false;
            IndmHasCostPermission = false;
            IndmKindOfWork = IndmKindOfWork.Worktime;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            IndmVolume = 0;
            IndmIsDeleted = false;
            IndmIsDriver = true;
        }
        
        public bool IndmBillable { get; set; }
        
        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// IndmStart and IndmEnd carry the same NotificationUpdate marker, naming "IndmPlan".
        /// </summary>
        [NotificationUpdate("IndmPlan")]
        public System.DateTimeOffset? IndmEnd { get; set; }
        
        public string IndmExternalWorkStepReferenceId { get; set; }
        
        public bool IndmFixed { get; set; }
        
        public bool? IndmHasCostPermission { get; set; }

        [JsonConverter(typeof(NullableBooleanConverter), false), CompareIgnore, RepositoryIgnore, NotMapped]
        public bool IndmIsDeleted { set; get; }
        
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmKindOfWork IndmKindOfWork { get; set; }
        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }
        
        /// <summary>
        /// Pause time is held as a string, not as a number or a TimeSpan.
        /// </summary>
        public string IndmPauseTime { get; set; }

        [NotificationUpdate("IndmPlan")]
        public System.DateTimeOffset? IndmStart { get; set; }
        
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }
        
        /// <summary>
        /// Volume here is a whole number (long?), unlike the decimal volume on materials.
        /// </summary>
        public long? IndmVolume { get; set; }
        public GedmLocalReference IndmVolumeUnit { get; set; }
        
        /// <summary>
        /// These offsets are stored apart from IndmStart and IndmEnd, and CanImportUtcOffset checks
        /// each one against its timestamp.
        /// </summary>
        public double? IndmStartUtcOffset { get; set; }
        public double? IndmEndUtcOffset { get; set; }

        public bool IndmIsDriver { get; set; }

        [Reference(typeof(IsdmConfigurationQuantityUnit)), ExportIgnore(true), CompareIgnore]
        public string IndmVolumeUnitId { get; set; }

        
        
        /// <summary>
        /// The actual and residual links name the parent collections "IndmActuals" and
        /// "IndmResiduals" on the same allocation type.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmActuals"), CompareIgnore, ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmResiduals"), CompareIgnore, ExportIgnore(true)]
        public string IndmResidualResourceAllocationId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }

        
        /// <summary>
        /// This is the reverse link: ReferenceMapping ties it to the allocations' IndmPlanId
        /// property, and it is left out of navigation, export and comparison.
        /// </summary>
        [NavigationIgnore(true), ExportIgnore(true), CompareIgnore, ReferenceMapping(typeof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId))]
        public System.Collections.Generic.ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }
        [NavigationIgnore(true), ExportIgnore(true), CompareIgnore]
        public long? IndmPlannedVolume { get; set; }

        /// <summary>
        /// Switches on the property name. "IndmStartUtcOffset" checks IndmStart against
        /// IndmStartUtcOffset, and "IndmEndUtcOffset" checks IndmEnd against IndmEndUtcOffset. Any
        /// other name, null included, matches no case and keeps the initial true. For example,
        /// passing "IndmVolume" returns true without reading any value.
        /// </summary>
        public bool CanImportUtcOffset(string utcOffsetPropertyName)
        {
            bool result = true;
            switch (utcOffsetPropertyName)
            {
                case "IndmStartUtcOffset":
                    result = IndmStart.CanImportUtcOffset(IndmStartUtcOffset);
                    break;
                case "IndmEndUtcOffset":
                    result = IndmEnd.CanImportUtcOffset(IndmEndUtcOffset);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns two child kinds, attachments and cost lines, both keyed by
        /// IndmConfirmationObjectId.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationObjectId", true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationObjectId", true)
            };
        }

        /// <summary>
        /// The first four rules make this object the child of a project or service allocation
        /// through its actual or residual key. The last two name IndmPlanId, a key on the
        /// allocation, with IndmConfirmationResourceAllocation as the third argument and false as
        /// the flag. This matches the IndmConfirmationResourceAllocations mapping.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    "IndmActualResourceAllocationId",
                    typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    "IndmActualResourceAllocationId",
                    typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    "IndmResidualResourceAllocationId",
                    typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    "IndmResidualResourceAllocationId",
                    typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    "IndmPlanId",
                    typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    "IndmPlanId",
                    typeof(IndmConfirmationResourceAllocation), false),
            };
        }
    }
}
