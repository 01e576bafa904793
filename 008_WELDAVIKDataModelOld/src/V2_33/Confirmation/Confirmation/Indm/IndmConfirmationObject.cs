/*
 * Represents one confirmation entry of work effort: start and end, pause, distance, volume and
 * unit, billing and cost-permission flags, and a plan or actual classification. It links to
 * resource allocations in three ways: as an actual, as a residual, and as the plan that
 * allocations point back to through their own IndmPlanId. GetParent encodes all three links.
 * GetChildItems lists attachments and IndmConfirmationCost rows, both keyed by
 * IndmConfirmationObjectId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules
    {
        public IndmConfirmationObject()
        {
            // The defaults make a fresh entry a non-billable, unfixed, productive plan entry of
            // kind Worktime, with no cost permission and a volume of 0.
            IndmBillable = false;
            IndmFixed = false;
            IndmHasCostPermission = false;
            IndmKindOfWork = IndmKindOfWork.Worktime;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            // The L suffix matches the long? type, so fractional volumes cannot be stored here.
            IndmVolume = 0L;
        }

        public bool IndmBillable { get; set; }

        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// Both IndmStart and IndmEnd carry NotificationUpdate with "IndmPlan", which ties a change
        /// to either time to that name.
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
        /// The pause time is kept as a string, not a TimeSpan, so its format is whatever the
        /// producer writes.
        /// </summary>
        public string IndmPauseTime { get; set; }

        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        public long? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmVolumeUnitId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationResourceAllocation", "IndmActuals")]
        public string IndmActualResourceAllocationId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// This is the residual-role key, named IndmResiduals on the allocation side, next to the
        /// actual-role key above, which is named IndmActuals.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationResourceAllocation", "IndmResiduals")]
        public string IndmResidualResourceAllocationId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }

        /// <summary>
        /// This is the reverse side of the plan link: the foreign key is IndmPlanId on
        /// IndmConfirmationResourceAllocation, not a key on this class. Unlike the collections
        /// below, it has no initializer and starts null.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), "IndmPlanId")]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationObjectId", true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationObjectId", true),
            };
        }

        /// <summary>
        /// Returns six rules. The first four give the actual and residual keys on this class for
        /// the project and service allocation types. The last two invert the lookup: they name
        /// IndmConfirmationResourceAllocation as the type holding IndmPlanId and pass false instead
        /// of true.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmResidualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmResidualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
            };
        }
    }
}
