/*
 * Provides the abstract base for confirmation resource allocations, gathering actual, residual and
 * planned work objects, costs, materials, checklist and service-code entries, and documents for
 * one employee and item. Each reference property is paired with a string key property. The
 * class-level Notification and Employee attributes and the CircularReference on IndmPlan name
 * properties by string. The protected constructor gives derived types an empty note, an unread
 * flag and the Person application type.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
	using System.Collections.Generic;
	using WELDAVIK.DataModel.Domain;
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Domain.Converters;
	using WELDAVIK.DataModel.Domain.Enums;
	using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
	using WELDAVIK.DataModel.Old.V2_33.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

	[Schema("Confirmation")]
	[CreateUpdate]
	[Notification("IndmEmployee", "IndmLogin")]
	[Employee("IndmEmployee")]
	public abstract class IndmConfirmationResourceAllocation : GedmResource // DO NOT ADD default value attribute to classes inheriting from IndmConfirmationResourceAllocation as import order of items is not predictable
	{
		/// <summary>
		/// Actuals, costs, residuals and material actuals carry an Update conflict resolution; the
		/// checklist, service-code list, material plan and documents do not.
		/// </summary>
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();

		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

		public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();

		public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();

		/// <summary>
		/// Shares its element type with IndmActuals, so both lists hold IndmConfirmationObject
		/// entries.
		/// </summary>
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();

		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();

		public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();

		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

		protected IndmConfirmationResourceAllocation()
		{
			IndmNote = string.Empty;
			IndmRead = false;
			IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
		}

		[DoNotRemove]
		public virtual GedmLocalReference IndmEmployee { get; set; }

		public virtual GedmLocalReference IndmItem { get; set; }

		public string IndmNote { get; set; }

		public bool IndmRead { get; set; }

		/// <summary>
		/// Nullable, so an allocation may have no order value at all, unlike the other scalar
		/// fields.
		/// </summary>
		public int? IndmOrder { get; set; }

		public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }

		/// <summary>
		/// The "IndmPlanId" literal names the key property declared further down; keep the two in
		/// step when renaming.
		/// </summary>
		[CircularReference(typeof(IndmConfirmationObject), "IndmPlanId")]
		public virtual IndmConfirmationObject IndmPlan { get; set; }

		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }

		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmEmployeeId { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmItemId { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmPassiveStatusId { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmPlanId { get; set; }
	}
}
