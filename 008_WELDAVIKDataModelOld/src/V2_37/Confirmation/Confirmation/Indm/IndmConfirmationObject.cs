/*
 * Holds one time or work entry of a confirmation: start and end instants with their separate UTC
 * offsets, volumes, costs and attachments. It sits under resource allocations in three ways. It
 * can be an actual through IndmActualResourceAllocationId, a residual through
 * IndmResidualResourceAllocationId, or the plan that allocations point to through their
 * IndmPlanId. CanImportUtcOffset lets an importer ask, per offset property, whether the stored
 * offset may be applied to its date. GetChildItems and GetParent hand the same relations to
 * navigation as NavigationRule arrays.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Old.V2_37.Infrastructure.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    [CreateUpdate]
    [Schema(name: "Confirmation")]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules, IExportDelete, IDateTimeOffsetValidation
    {
        /// <summary>
        /// Unlike a material line, an entry starts not billable. It also starts unfixed and without
        /// cost permission, as Worktime of type Productive and object type Plan, with zero volume
        /// and IndmIsDriver true.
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

        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmEnd { get; set; }

        public string IndmExternalWorkStepReferenceId { get; set; }

        public bool IndmFixed { get; set; }

        public bool? IndmHasCostPermission { get; set; }

        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        public bool IndmIsDeleted { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmKindOfWork IndmKindOfWork { get; set; }

        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmPauseTime { get; set; }

        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Whole-number volume, where the material line uses a decimal.
        /// </summary>
        public long? IndmVolume { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmVolumeUnitId { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        /// <summary>
        /// Offset kept apart from IndmStart; CanImportUtcOffset checks the two together, as it does
        /// IndmEndUtcOffset with IndmEnd.
        /// </summary>
        public double? IndmStartUtcOffset { get; set; }

        public double? IndmEndUtcOffset { get; set; }

        public bool IndmIsDriver { get; set; }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Starts empty like IndmDocuments; costs are also listed as a child type in GetChildItems.
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        /// <summary>
        /// Pairs with the allocation's IndmActuals collection; the residual id below pairs with
        /// IndmResiduals instead.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmActuals))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmActualResourceAllocationId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        [NavigationIgnore(true)]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmResiduals))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmResidualResourceAllocationId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        [NavigationIgnore(true)]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }

        /// <summary>
        /// Reverse side of the allocation's IndmPlan: every allocation whose IndmPlanId holds this
        /// entry's key. It has no initialiser, so it stays null until set.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId))]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public long? IndmPlannedVolume { get; set; }

        /// <summary>
        /// Returns true unless the name is one of the two offset properties; for those it asks the
        /// date extension whether the paired offset fits. For example, "IndmStartUtcOffset" checks
        /// IndmStart against IndmStartUtcOffset, while "IndmPauseTime" falls through the switch and
        /// yields true. Matching is an exact, case-sensitive string compare against nameof, so
        /// renaming a property keeps the case labels in step.
        /// </summary>
        public bool CanImportUtcOffset(string utcOffsetPropertyName)
        {
            var canImport = true;

            switch (utcOffsetPropertyName)
            {
                case nameof(IndmStartUtcOffset):
                    canImport = IndmStart.CanImportUtcOffset(IndmStartUtcOffset);
                    break;
                case nameof(IndmEndUtcOffset):
                    canImport = IndmEnd.CanImportUtcOffset(IndmEndUtcOffset);
                    break;
            }

            return canImport;
        }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Both child types are keyed by the same plain-string column
            // "IndmConfirmationObjectId", which the compiler cannot check.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationObjectId", true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationObjectId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The first four rules find this entry as an actual or a residual under project or
            // service allocations. The last two use IndmConfirmationResourceAllocation as the
            // target type and false as the last argument, linking through its IndmPlanId.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmResidualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmResidualResourceAllocationId), typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), false)
            };
        }
    }
}
