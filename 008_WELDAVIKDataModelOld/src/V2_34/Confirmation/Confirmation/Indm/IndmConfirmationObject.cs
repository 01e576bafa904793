/*
 * Represents a confirmed work entry in the confirmation schema, with start and end times, pause
 * time, volume, kind of work and billing flags, plus its cost lines and attached documents. An
 * object can relate to an allocation in three ways. It can be an actual through
 * IndmActualResourceAllocationId, a residual through IndmResidualResourceAllocationId, or the plan
 * that an allocation refers to through the allocation's own IndmPlanId. GetParent encodes all
 * three for both the project and the service allocation types, six rules in all. GetChildItems
 * reaches attachments and costs through their IndmConfirmationObjectId.
 */
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Cost lines point back here through IndmConfirmationCost.IndmConfirmationObjectId, the
        /// same key that GetChildItems uses. The list starts empty, so items can be added at once.
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
        public IndmConfirmationObject()
        {
            // A new object is non-billable, unfixed, productive plan work time with volume 0.
            // Billable defaults to false here but to true on IndmConfirmationMaterial.
            this.IndmBillable = false;
            this.IndmFixed = false;
            this.IndmHasCostPermission = false;
            this.IndmKindOfWork = IndmKindOfWork.Worktime;
            this.IndmObjectType = IndmConfirmationObjectType.Plan;
            this.IndmType = IndmConfirmationType.Productive;
            this.IndmVolume = 0;
        }

        public bool IndmBillable { get; set; }
        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// Start and end both carry NotificationUpdate with the name IndmPlan; they are the only
        /// properties in this class that do.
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
        /// Pause time is free text, not a TimeSpan, so no format is enforced here.
        /// </summary>
        public string IndmPauseTime { get; set; }

        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }
        /// <summary>
        /// A nullable long, so volume takes whole numbers only, unlike the decimal volume on
        /// material.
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
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmResiduals))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmResidualResourceAllocationId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }
        
        /// <summary>
        /// This collection runs the other way from the two ids above: the key lives on each
        /// allocation as IndmPlanId, as ReferenceMapping names it. The constructor does not create
        /// this list, so it is null until filled.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore]
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId))]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationObjectId)),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmConfirmationObjectId))
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The last two rules name IndmConfirmationResourceAllocation.IndmPlanId and the
            // allocation type instead of this class, and pass isCollection: false. Here the key
            // sits on the allocation, which names a single plan object.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationObject)),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationObject)),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmResidualResourceAllocationId), typeof(IndmConfirmationObject)),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmResidualResourceAllocationId), typeof(IndmConfirmationObject)),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), isCollection: false),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), isCollection: false)
            };
        }
    }
}
