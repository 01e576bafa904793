using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_35.Infrastructure.Extensions;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// GEDM Object for Exchange Format
    /// </summary>
    /// <remarks>
    /// This class is needed to exchange the specific GEDM entity between service and clients.
    /// It represents a exact copy of the GEDM object, but is independent of the database - uncoupled.
    /// </remarks>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationObject : GedmResource, IExportReference, INavigationRules, IExportDelete, IDateTimeOffsetValidation
    {
        /// <summary>
        /// Gets or sets the detailed costs of the object.
        /// </summary>
        public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        /// <summary>
        /// Gets or sets the detailed data of the objekt.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } =
            new List<IndmAttachment>();


        /// <summary>
        /// Initializes a new instance of the <see cref="IndmConfirmationObject" /> class.
        /// </summary>
        public IndmConfirmationObject()
        {
            // Unlike materials, a confirmation object starts not billable, not fixed and without
            // cost permission; it defaults to planned productive work time.
            IndmBillable = false;
            IndmFixed = false;
            IndmHasCostPermission = false;
            IndmKindOfWork = IndmKindOfWork.Worktime;
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            // Volume here is a nullable whole number starting at zero, unlike the decimal volume
            // on materials.
            IndmVolume = 0;
            // Deletion flag is not mapped, ignored by comparison and by the repository, and
            // defaults to false when JSON omits it.
            IndmIsDeleted = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is billable].
        /// </summary>
        public bool IndmBillable { get; set; }

        /// <summary>
        /// Gets or sets the distance travelled.
        /// </summary>
        public decimal? IndmDistanceTravelled { get; set; }

        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmEnd { get; set; }

        /// <summary>
        /// Gets or sets the external work step reference id.
        /// </summary>
        public string IndmExternalWorkStepReferenceId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is fixed].
        /// </summary>
        public bool IndmFixed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [has cost permission].
        /// </summary>
        public bool? IndmHasCostPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is deleted].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is deleted]; otherwise, <c>false</c>.
        /// </value>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the kind of work.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmKindOfWork IndmKindOfWork { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets the type of the object.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        /// <summary>
        /// Gets or sets the pause time.
        /// </summary>
        public string IndmPauseTime { get; set; }

        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        [NotificationUpdate("IndmPlan")]
        public DateTimeOffset? IndmStart { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Gets or sets the volume.
        /// </summary>
        public long? IndmVolume { get; set; }

        /// <summary>
        /// Gets or sets the unit of the volume.
        /// </summary>
        public GedmLocalReference IndmVolumeUnit { get; set; }

        /// <summary>
        /// Gets or sets the UTC-offset of the IndmStart property. This is needed to determine the time correctly.
        /// </summary>
        public double? IndmStartUtcOffset { get; set; }

        /// <summary>
        /// Gets or sets the UTC-offset of the IndmEnd property. This is needed to determine the time correctly.
        /// </summary>
        public double? IndmEndUtcOffset { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmVolumeUnit navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmVolumeUnit navigation property.
        /// </value>
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmVolumeUnitId { get; set; }

        /// <summary>
        /// Gets or sets the dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </summary>
        /// <value>
        /// The dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </value>
        [Relationship("IndmConfirmationResourceAllocation", "IndmActuals")]
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationResourceAllocation navigation property.
        /// This property is not marked payload related. It must be set to null before being send to the service.
        /// </summary>
        /// <value>
        /// The IndmConfirmationResourceAllocation navigation property.
        /// </value>
        [NavigationIgnore(true)]
        [CompareIgnore()]
        [ExportIgnore(true)]
        [JsonIgnore()]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Gets or sets the dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </summary>
        /// <value>
        /// The dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </value>
        [Relationship("IndmConfirmationResourceAllocation", "IndmResiduals")]
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmResidualResourceAllocationId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationResourceAllocation navigation property.
        /// This property is not marked payload related. It must be set to null before being send to the service.
        /// </summary>
        /// <value>
        /// The IndmConfirmationResourceAllocation navigation property.
        /// </value>
        [NavigationIgnore(true)]
        [CompareIgnore()]
        [ExportIgnore(true)]
        [JsonIgnore()]
        public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }

        /// <summary>
        /// Gets or sets the the plan objects that are referenced by this confirmation
        /// </summary>
        [ReferenceMapping(typeof(IndmConfirmationResourceAllocation), "IndmPlanId")]
        [ExportIgnore(true)]
        [CompareIgnore()]
        [NavigationIgnore(true)]
        public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }
                
        /// <summary>
        /// Determines whether [can import UTC offset] [the specified UTC offset property name].
        /// </summary>
        /// <param name="utcOffsetPropertyName">Name of the UTC offset property.</param>
        /// <returns>
        ///   <c>true</c> if [can import UTC offset] [the specified UTC offset property name]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanImportUtcOffset(string utcOffsetPropertyName)
        {
            // Any property name other than the two offset names falls through and is reported as
            // importable.
            bool returnValue = true;

            
            // The names are matched as literal strings, so renaming IndmStartUtcOffset or
            // IndmEndUtcOffset needs these cases changed too, or the check silently returns true.
            switch (utcOffsetPropertyName)
            {
                case "IndmStartUtcOffset":
                    // Each offset is judged against its own timestamp, so the start offset is only
                    // checked against IndmStart and the end offset only against IndmEnd.
                    returnValue = IndmStart.CanImportUtcOffset(IndmStartUtcOffset);
                    break;
                case "IndmEndUtcOffset":
                    returnValue = IndmEnd.CanImportUtcOffset(IndmEndUtcOffset);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <returns>All child Items</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Costs are children of this object through IndmConfirmationObjectId, the same key
            // IndmConfirmationCost lists in its own parent rules; both places must stay in step.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationObjectId", true),
                
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationObjectId", true)
            };
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>The one Parent</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // Actual and residual keys each accept a project or service allocation as parent; the
            // last two rules use IndmPlanId on the allocation side and are passed false, unlike
            // the others, matching the allocation collection that is mapped by IndmPlanId.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), "IndmResidualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), "IndmResidualResourceAllocationId", typeof(IndmConfirmationObject), true),
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false)
            };
        }
    }
}
