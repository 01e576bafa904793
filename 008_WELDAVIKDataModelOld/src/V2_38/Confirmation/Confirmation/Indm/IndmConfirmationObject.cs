/*
 * Models one time or work entry of a confirmation: start and end times with their UTC offsets,
 * kind of work, pause time, distance, volume and billing flags. The same type plays three roles
 * toward a resource allocation. It is an actual entry through IndmActualResourceAllocationId and a
 * residual through IndmResidualResourceAllocationId. It is also a plan that allocations point at
 * through their own IndmPlanId, gathered here in IndmConfirmationResourceAllocations. GetParent
 * lists lookups for all three roles, GetChildItems links attachments and costs back by
 * IndmConfirmationObjectId, and CanImportUtcOffset decides, for each offset property, whether an
 * imported offset is taken.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using WELDAVIK.DataModel.Old.V2_38.Infrastructure.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules, IExportDelete, IDateTimeOffsetValidation
    {
        /// <summary>
        /// New entries start not billable, not fixed and without cost permission, as Worktime, Plan
        /// and Productive, with volume 0 and IndmIsDriver true.
        /// </summary>
        public IndmConfirmationObject()
        {
            this.IndmBillable = false;
            this.IndmFixed = false;
            this.IndmHasCostPermission = false;
            this.IndmKindOfWork = IndmKindOfWork.Worktime;
            this.IndmObjectType = IndmConfirmationObjectType.Plan;
            this.IndmType = IndmConfirmationType.Productive;
            this.IndmVolume = 0;
            this.IndmIsDeleted = false;
            this.IndmIsDriver = true;
        }

        public bool IndmBillable { get; set; }

        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// The attribute names the allocation's IndmPlan property through nameof, so a rename there
        /// updates or breaks this at compile time. IndmStart below is marked the same way.
        /// </summary>
        [NotificationUpdate(nameof(IndmConfirmationResourceAllocation.IndmPlan))]
        public DateTimeOffset? IndmEnd { get; set; }

        public string IndmExternalWorkStepReferenceId { get; set; }

        public bool IndmFixed { get; set; }

        public bool? IndmHasCostPermission { get; set; }

        [JsonConverter(typeof(NullableBooleanConverter), new object[] { false })]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmKindOfWork IndmKindOfWork { get; set; }

        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        public string IndmPauseTime { get; set; }

        [NotificationUpdate(nameof(IndmConfirmationResourceAllocation.IndmPlan))]
        public DateTimeOffset? IndmStart { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Holds a whole-number volume as long?, unlike the decimal? volume of material lines. The
        /// constructor sets it to 0 rather than null.
        /// </summary>
        public long? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        /// <summary>
        /// Paired with IndmStart and read by CanImportUtcOffset. IndmEndUtcOffset below is paired
        /// with IndmEnd in the same way.
        /// </summary>
        public double? IndmStartUtcOffset { get; set; }

        public double? IndmEndUtcOffset { get; set; }

        public bool IndmIsDriver { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmVolumeUnitId { get; set; }

        /// <summary>
        /// Uses nameof for both the type and IndmActuals, so a rename on the allocation class
        /// updates or breaks this at compile time. The residual key below relies on IndmResiduals
        /// in the same way.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmActuals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmResiduals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmResidualResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }
        
        /// <summary>
        /// Holds the inverse side of the plan role: ReferenceMapping ties this collection to
        /// allocations through their IndmPlanId. It has no initializer, so it stays null until it
        /// is assigned.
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

        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationObjectId", true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationObjectId", true)
            };
        }

        /// <summary>
        /// The first four rules reach this entry from a project or service allocation through its
        /// actual or residual key. The last two cover the plan role: they name
        /// IndmConfirmationResourceAllocation and the allocation's IndmPlanId, and pass false where
        /// the others pass true.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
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

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        /// <summary>
        /// Matches the exact, case-sensitive property name and delegates to the nullable
        /// DateTimeOffset extension with the matching offset. For example, "IndmEndUtcOffset"
        /// checks IndmEnd against IndmEndUtcOffset. Any other name, such as "IndmVolume", matches
        /// no case and returns true.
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
    }
}
