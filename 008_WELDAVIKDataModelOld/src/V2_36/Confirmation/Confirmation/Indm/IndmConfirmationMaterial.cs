/*
 * Stores one material line of a confirmation in the "Confirmation" schema. It links to a resource
 * allocation through two foreign-key ids: an actual id that puts it in the allocation's
 * IndmMaterialActuals, and a plan id that puts it in IndmMaterialPlan. The navigation methods name
 * attachments as children and both Isdm allocation types as parents through either id.
 * IndmIsDeleted travels with the object but is kept out of storage.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	public class IndmConfirmationMaterial: GedmResource, IExportReference, INavigationRules
		, IExportDelete
	{
		/// <summary>
		/// Sets defaults: billable and installed start true, the other flags false, volume 0,
		/// object type Plan, type Productive. So the nullable flags only hold null if a caller or a
		/// deserializer sets it later.
		/// </summary>
		public IndmConfirmationMaterial() : base()
		{
			IndmBillable = true;
			IndmIsCustomerStock = false;
			IndmIsDismantled = false;
			IndmIsInstalled = true;
			IndmIsReplaced = false;
			IndmIsScrapped = false;
			IndmObjectType = IndmConfirmationObjectType.Plan;
			IndmType = IndmConfirmationType.Productive;
			IndmVolume = decimal.Zero;
			IndmIsDeleted = false;
		}
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
		public string IndmBatchNumber { get; set; }
		public bool IndmBillable { get; set; }
		public string IndmExternalReferenceId { get; set; }
		public bool? IndmIsCustomerStock { get; set; }
		/// <summary>
		/// Transient flag. [NotMapped] and [RepositoryIgnore] keep it out of storage, and
		/// [CompareIgnore] keeps it out of change comparison. JSON reads and writes it through
		/// NullableBooleanConverter with the argument false.
		/// </summary>
		[JsonConverter(typeof(NullableBooleanConverter), false)]
		[CompareIgnore]
		[RepositoryIgnore]
		[NotMapped]
		public bool IndmIsDeleted { get; set; }
		public bool? IndmIsDismantled { get; set; }
		public bool? IndmIsInstalled { get; set; }
		public bool? IndmIsReplaced { get; set; }
		public bool? IndmIsScrapped { get; set; }
		public GedmLocalReference IndmMaterial { get; set; }
		public string IndmNote { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationObjectType IndmObjectType { get; set; }
		public string IndmSerialNoDismantled { get; set; }
		public string IndmSerialNoInstalled { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationType IndmType { get; set; }
		public decimal? IndmVolume { get; set; }
		public GedmLocalReference IndmVolumeUnit { get; set; }
		public string IndmWarehouse { get; set; }
		public string IndmWarehouseDetail { get; set; }
		/// <summary>
		/// Raw key behind IndmVolumeUnit. Like the other id fields here, it is left out of export
		/// and comparison.
		/// </summary>
		[ExportIgnore]
		[CompareIgnore]
		public string IndmVolumeUnitId { get; set; }
		[ExportIgnore]
		[CompareIgnore]
		public string IndmMaterialId { get; set; }
		/// <summary>
		/// Filled when this material is an actual of an allocation. The Relationship attribute ties
		/// it to that allocation's IndmMaterialActuals collection.
		/// </summary>
		[Relationship("IndmConfirmationResourceAllocation", "IndmMaterialActuals")]
		[ExportIgnore]
		[CompareIgnore]
		public string IndmActualResourceAllocationId { get; set; }
		/// <summary>
		/// The object side of the actual link is skipped by navigation, export, comparison and
		/// JSON, so only the id above connects the two.
		/// </summary>
		[NavigationIgnore]
		[ExportIgnore]
		[CompareIgnore]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }
		/// <summary>
		/// Filled when this material is planned on an allocation, which ties it to the allocation's
		/// IndmMaterialPlan collection. It is independent of the actual id.
		/// </summary>
		[Relationship("IndmConfirmationResourceAllocation", "IndmMaterialPlan")]
		[ExportIgnore]
		[CompareIgnore]
		public string IndmPlanResourceAllocationId { get; set; }
		[NavigationIgnore]
		[ExportIgnore]
		[CompareIgnore]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }
		#region INavigationRules
		/// <summary>
		/// Attachments whose IndmConfirmationMaterialId equals this record's id count as its
		/// children.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems ()
		{
			return new NavigationRule []
			{
				new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true)
			};
		}
		/// <summary>
		/// Four possible parents: the project or the service allocation type, joined through the
		/// actual id or the plan id. A material can match a parent through either key.
		/// </summary>
		public ICollection<NavigationRule> GetParent ()
		{
			return new NavigationRule []
			{
				new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true)
				, new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true)
				, new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true)
				, new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true)
			};
		}
		#endregion
	}
}
