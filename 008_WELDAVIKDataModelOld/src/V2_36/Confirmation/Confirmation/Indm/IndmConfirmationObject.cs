/*
 * Stores one time or work entry of a confirmation. Through its own ids it sits in an allocation's
 * IndmActuals or IndmResiduals. It can also be the plan object that allocations point to with
 * their IndmPlanId, and IndmConfirmationResourceAllocations collects those allocations. Start and
 * end times come with separate UTC offset fields, which CanImportUtcOffset checks pair by pair.
 * Attachments and costs are its children.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_36.Infrastructure.Extensions;
namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	public class IndmConfirmationObject: GedmResource, IExportReference, INavigationRules
		, IExportDelete, IDateTimeOffsetValidation
	{
		/// <summary>
		/// Defaults: not billable, not fixed, no cost permission, Worktime, Plan, Productive, and
		/// driver true. The volume is cast to long to match the nullable long property.
		/// </summary>
		public IndmConfirmationObject() : base()
		{
			IndmBillable = false;
			IndmFixed = false;
			IndmHasCostPermission = false;
			IndmKindOfWork = IndmKindOfWork.Worktime;
			IndmObjectType = IndmConfirmationObjectType.Plan;
			IndmType = IndmConfirmationType.Productive;
			IndmVolume = (long) 0;
			IndmIsDeleted = false;
			IndmIsDriver = true;
		}
		public ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
		public bool IndmBillable { get; set; }
		public decimal? IndmDistanceTravelled { get; set; }
		[NotificationUpdate("IndmPlan")]
		public DateTimeOffset? IndmEnd { get; set; }
		public string IndmExternalWorkStepReferenceId { get; set; }
		public bool IndmFixed { get; set; }
		public bool? IndmHasCostPermission { get; set; }
		[JsonConverter(typeof(NullableBooleanConverter), false)]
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
		[NotificationUpdate("IndmPlan")]
		public DateTimeOffset? IndmStart { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationType IndmType { get; set; }
		public long? IndmVolume { get; set; }
		public GedmLocalReference IndmVolumeUnit { get; set; }
		/// <summary>
		/// The offsets are stored next to IndmStart and IndmEnd as plain numbers.
		/// CanImportUtcOffset pairs each offset with its timestamp.
		/// </summary>
		public double? IndmStartUtcOffset { get; set; }
		public double? IndmEndUtcOffset { get; set; }
		public bool IndmIsDriver { get; set; }
		/// <summary>
		/// A second count, kept beside IndmVolume and using the same long type.
		/// </summary>
		public long? IndmPlannedVolume { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmVolumeUnitId { get; set; }
		/// <summary>
		/// Places this object in an allocation's IndmActuals collection.
		/// </summary>
		[Relationship("IndmConfirmationResourceAllocation", "IndmActuals")]
		[CompareIgnore]
		[ExportIgnore]
		public string IndmActualResourceAllocationId { get; set; }
		[NavigationIgnore]
		[CompareIgnore]
		[ExportIgnore]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }
		/// <summary>
		/// Places this object in an allocation's IndmResiduals collection. An object may carry this
		/// id, the actual id, or both.
		/// </summary>
		[Relationship("IndmConfirmationResourceAllocation", "IndmResiduals")]
		[CompareIgnore]
		[ExportIgnore]
		public string IndmResidualResourceAllocationId { get; set; }
		[NavigationIgnore]
		[CompareIgnore]
		[ExportIgnore]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmResidualResourceAllocation { get; set; }
		/// <summary>
		/// Reverse side of the allocation's IndmPlan: the allocations whose IndmPlanId equals this
		/// object's id. It is left out of navigation, export and comparison.
		/// </summary>
		[CompareIgnore]
		[ExportIgnore]
		[NavigationIgnore]
		[ReferenceMapping(typeof(IndmConfirmationResourceAllocation), "IndmPlanId")]
		public ICollection<IndmConfirmationResourceAllocation> IndmConfirmationResourceAllocations { get; set; }
		#region INavigationRules
		/// <summary>
		/// Children are attachments and costs, both keyed by IndmConfirmationObjectId.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems ()
		{
			return new NavigationRule []
			{
				new NavigationRule(typeof(IndmAttachment), "IndmConfirmationObjectId", true)
				, new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationObjectId", true)
			};
		}
		/// <summary>
		/// The first four rules find a parent allocation through the actual or residual id stored
		/// on this object. The last two read IndmPlanId, which is stored on the allocation, so they
		/// name IndmConfirmationResourceAllocation as the type and pass false instead of true.
		/// </summary>
		public ICollection<NavigationRule> GetParent ()
		{
			return new NavigationRule []
			{
				new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationObject), true)
				, new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationObject), true)
				, new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmResidualResourceAllocationId", typeof(IndmConfirmationObject), true)
				, new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmResidualResourceAllocationId", typeof(IndmConfirmationObject), true)
				, new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false)
				, new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false)
			};
		}
		#endregion
		#region DateTimeOffsetValidation
		/// <summary>
		/// Chooses the timestamp that matches the offset property's name and hands both to the
		/// CanImportUtcOffset extension. For example, "IndmEndUtcOffset" checks IndmEnd with
		/// IndmEndUtcOffset. Any other name, such as "IndmNote", returns the initial true.
		/// </summary>
		public bool CanImportUtcOffset(string utcOffsetPropertyName)
		{
			bool result = true;
			switch (utcOffsetPropertyName)
			{
				case "IndmStartUtcOffset":
					result = this.IndmStart.CanImportUtcOffset(this.IndmStartUtcOffset);
					break;
				case "IndmEndUtcOffset":
					result = this.IndmEnd.CanImportUtcOffset(this.IndmEndUtcOffset);
					break;
			}
			return result;
		}
		#endregion
	}
}
