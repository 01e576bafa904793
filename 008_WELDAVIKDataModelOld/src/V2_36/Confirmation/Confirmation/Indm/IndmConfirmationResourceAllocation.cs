/*
 * Abstract base for the allocation of a resource, by default a person, inside a confirmation. It
 * owns the collections that the child records join through their Relationship ids: actuals,
 * residuals, material actuals, material plan, service codes, checklist, costs and documents. It
 * also points at one plan object through IndmPlanId. The Notification and Employee attributes name
 * the IndmEmployee reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Domain.Enums;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	[Notification("IndmEmployee", "IndmLogin")]
	[Employee("IndmEmployee")]
	public abstract class IndmConfirmationResourceAllocation: GedmResource
	{
		/// <summary>
		/// The note starts empty rather than null, the read flag starts false and the application
		/// type starts as Person.
		/// </summary>
		protected IndmConfirmationResourceAllocation() : base()
		{
			IndmNote = string.Empty;
			IndmRead = false;
			IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
		}
		/// <summary>
		/// Actuals, costs, residuals and material actuals carry ImportConflictResolution Update.
		/// The material plan, checklist, service codes and documents carry no such setting.
		/// </summary>
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
		public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();
		public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();
		public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
		/// <summary>
		/// DoNotRemove is placed only on the employee reference, which the class-level Notification
		/// and Employee attributes also name.
		/// </summary>
		[DoNotRemove]
		public virtual GedmLocalReference IndmEmployee { get; set; }
		public virtual GedmLocalReference IndmItem { get; set; }
		public string IndmNote { get; set; }
		public bool IndmRead { get; set; }
		public int? IndmOrder { get; set; }
		public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }
		/// <summary>
		/// The plan is a confirmation object that lists this allocation in its
		/// IndmConfirmationResourceAllocations through IndmPlanId. The CircularReference attribute
		/// marks that two-way link.
		/// </summary>
		[CircularReference(typeof(IndmConfirmationObject), "IndmPlanId")]
		public virtual IndmConfirmationObject IndmPlan { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmEmployeeId { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmItemId { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmPassiveStatusId { get; set; }
		/// <summary>
		/// Key behind IndmPlan; it is the value the plan object's ReferenceMapping and the
		/// IndmPlanId parent rules match on.
		/// </summary>
		[CompareIgnore]
		[ExportIgnore]
		public string IndmPlanId { get; set; }
	}
}
