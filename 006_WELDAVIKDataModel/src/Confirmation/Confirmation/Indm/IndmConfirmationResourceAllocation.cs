/*
 * Abstract base for a confirmation resource allocation built on GedmResource. It links an
 * employee, an item, a time manager and a plan, and carries a note, a read flag, an order and a
 * status. It also owns collections of actuals, residuals, costs, checklist items, service codes,
 * planned and actual materials, and documents. Each reference has a matching string id property
 * further down, and some ids are tagged with the configuration type they point to.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	[Notification("IndmEmployee", "IndmLogin")]
	[Employee("IndmEmployee")]
	public abstract class IndmConfirmationResourceAllocation : GedmResource
	{
		[DoNotRemove]
		public virtual GedmLocalReference IndmEmployee { get; set; }
		
		public virtual GedmLocalReference IndmItem { get; set; }
		
		public string IndmNote { get; set; }
		
		public bool IndmRead { get; set; }
		
		/// <summary>
		/// Nullable, so null means that no order has been set, as distinct from zero.
		/// </summary>
		public int? IndmOrder { get; set; }
		
		public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }
		
		/// <summary>
		/// The plan has the same IndmConfirmationObject type as the items in IndmActuals and
		/// IndmResiduals. The attribute names IndmPlanId through nameof as the id behind this
		/// reference.
		/// </summary>
		[CircularReference(typeof(IndmConfirmationObject), nameof(IndmPlanId))]
		public virtual IndmConfirmationObject IndmPlan { get; set; }
		
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }
		
		public virtual GedmLocalReference IndmTimeManager { get; set; }
		
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }
		
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();
		
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
		
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();
		
		/// <summary>
		/// Unlike most collections here, the service code list and the material plan have no
		/// ImportConflictResolution attribute.
		/// </summary>
		public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();
		
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();
		
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();
		
		public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();
		
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

		/// <summary>
		/// Sets an empty note, marks the allocation unread and makes Person the resource
		/// application type. Every collection is already an empty List from its initializer.
		/// </summary>
		protected IndmConfirmationResourceAllocation()
		{
			IndmNote = string.Empty;
			IndmRead = false;
			IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
		}

		/// <summary>
		/// Both the employee id and the time manager id carry a Reference to
		/// IsdmConfigurationEmployeeResource, so both point into the same configuration type.
		/// </summary>
		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationEmployeeResource))]
		public string IndmEmployeeId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationMaterial))]
		public string IndmItemId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IndmPassiveStatusId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IndmPlanId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationEmployeeResource))]
		public string IndmTimeManagerId { get; set; }
	}
}
