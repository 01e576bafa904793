/*
 * Models a work entry of a confirmation: start and end, pause time, distance, kind of work,
 * billing and fixed flags, and a volume and unit, with cost lines and attachments as children. It
 * sits among an allocation's actuals via IndmActualResourceAllocationId or among its residuals via
 * IndmResidualResourceAllocationId. Allocations also point back to it through their IndmPlanId,
 * and the IndmConfirmationResourceAllocations collection exposes those allocations. GetParent
 * covers all three links for both the project and the service allocation types. GetChildItems
 * routes attachments and costs back through their IndmConfirmationObjectId keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Defaults are not billable, not fixed, no cost permission, kind Worktime, object type
        /// Plan, type Productive and volume 0; start, end, the note and the references stay null.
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
        }

        /// <summary>
        /// Starts as an empty list, and IndmConfirmationCost's Relationship attribute names it
        /// through nameof, so renaming it breaks that attribute at compile time.
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public bool IndmBillable { get; set; }
        public decimal? IndmDistanceTravelled { get; set; }
        /// <summary>
        /// IndmStart carries the same NotificationUpdate tag, so both ends of the time span are
        /// marked alike.
        /// </summary>
        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmEnd { get; set; }
        public string IndmExternalWorkStepReferenceId { get; set; }
        public bool IndmFixed { get; set; }
        public bool? IndmHasCostPermission { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmKindOfWork IndmKindOfWork { get; set; }
        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }
        /// <summary>
        /// Pause time is kept as free text rather than a TimeSpan, so nothing here checks its
        /// format.
        /// </summary>
        public string IndmPauseTime { get; set; }
        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// A nullable long, so volumes here are whole numbers, unlike the decimal volume of
        /// IndmConfirmationMaterial.
        /// </summary>
        public long? IndmVolume { get; set; }
        public GedmLocalReference IndmVolumeUnit { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmVolumeUnitId { get; set; }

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
        /// Unlike IndmCosts, this is not initialized, so it is null on a new object; its
        /// ReferenceMapping ties it to the allocations whose IndmPlanId holds this object's key.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId))]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationObjectId), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmConfirmationObjectId), true)
            };
        }

        /// <summary>
        /// The first four rules cross the actual and residual keys with the project and service
        /// types and point back at this type. The last two name IndmPlanId on the allocation, give
        /// IndmConfirmationResourceAllocation as the type and pass false, matching the
        /// ReferenceMapping on IndmConfirmationResourceAllocations.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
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
