/*
 * Holds one confirmation object recording work: start and end times, pause time, distance
 * travelled, kind of work, volume and unit, and billing and fixed flags. It owns cost lines
 * through IndmCosts and attachments through IndmDocuments, and GetChildItems names both by their
 * IndmConfirmationObjectId. Like a material line, it can belong to an allocation in two roles,
 * here as an actual and as a residual, each id naming its own allocation collection. It also
 * carries allocations that point to it through their IndmPlanId, and GetParent adds two rules of a
 * different shape for that link.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using static WELDAVIK.DataModel.Domain.Attributes.ReferenceMappingAttribute;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Starts empty; each cost links back through
        /// IndmConfirmationCost.IndmConfirmationObjectId, whose Relationship attribute names this
        /// list.
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public IndmConfirmationObject()
        {
            // Defaults: not billable, not fixed, no cost permission, worktime, plan, productive,
            // volume zero; start and end stay null.
            IndmBillable = false;
            IndmFixed = false;
            IndmHasCostPermission = false;
            IndmKindOfWork = IndmKindOfWork.Worktime;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            IndmVolume = 0;
        }

        public bool IndmBillable { get; set; }

        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// Both IndmEnd and IndmStart carry NotificationUpdate with the same "IndmPlan" argument.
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
        /// Held as plain text, not a time type; nothing here fixes its format.
        /// </summary>
        public string IndmPauseTime { get; set; }

        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Nullable long, so only whole volumes fit, unlike the decimal volume on a material line.
        /// </summary>
        public long? IndmVolume { get; set; }

        public GedmLocalReference IndmVolumeUnit { get; set; }

        #region references

        /// <summary>
        /// Key for IndmVolumeUnit, without a Relationship attribute.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmVolumeUnitId { get; set; }

        /// <summary>
        /// Actual role: names the allocation's IndmActuals collection.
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

        /// <summary>
        /// Residual role: names the allocation's IndmResiduals collection.
        /// </summary>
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
        /// Reverse link: the key is the allocation's IndmPlanId, not a property here, so this uses
        /// ReferenceMapping instead of Relationship and is skipped by export, comparison and
        /// navigation.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId))]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }

        #endregion references

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationObjectId), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmConfirmationObjectId), true),
            };
        }

        /// <summary>
        /// The first four rules read this object's own actual and residual ids against project and
        /// service allocations, with true as the last argument. The last two name IndmPlanId, which
        /// lives on the allocation, pass IndmConfirmationResourceAllocation as the third argument
        /// and false as the last.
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
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), false),
            };
        }
    }
}
