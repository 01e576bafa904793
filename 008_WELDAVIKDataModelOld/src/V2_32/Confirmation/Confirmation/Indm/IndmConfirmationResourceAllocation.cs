/*
 * Abstract base for a confirmation's resource allocation, built on GedmResource. It gathers the
 * per-allocation lists: actuals, costs, checklist, service codes, residuals, material actuals,
 * material plan and documents. It also holds employee, item, passive-status and plan references,
 * each with a string key. The Notification and Employee attributes name the IndmEmployee property
 * as a string, so renaming that property means editing those strings too. The constructor sets
 * defaults for the note, read flag and application type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm {
    [Schema("Confirmation")]
    [CreateUpdate]
    [Notification("IndmEmployee", "IndmLogin")]
    [Employee("IndmEmployee")]
    public abstract class IndmConfirmationResourceAllocation : GedmResource {
        /// <summary>
        /// IndmActuals, IndmCosts, IndmResiduals and IndmMaterialActuals carry
        /// ImportConflictResolution Update. The checklist, service code list, material plan and
        /// documents do not.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
        /// <summary>
        /// Service code items link back through IndmConfirmationResourceAllocationId, which names
        /// this IndmServiceCodeList in its Relationship attribute.
        /// </summary>
        public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();
        public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();
        /// <summary>
        /// Residuals use the same element type as IndmActuals.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();
        /// <summary>
        /// Planned materials share the IndmConfirmationMaterial type with IndmMaterialActuals.
        /// </summary>
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Starts each allocation with an empty note, unread, and the Person application type.
        /// </summary>
        protected IndmConfirmationResourceAllocation() {
            IndmNote = string.Empty;
            IndmRead = false;
            IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
        }

        /// <summary>
        /// The employee reference is the property the class-level Notification and Employee
        /// attributes name.
        /// </summary>
        [DoNotRemove]
        public virtual GedmLocalReference IndmEmployee { get; set; }
        public virtual GedmLocalReference IndmItem { get; set; }
        public string IndmNote { get; set; }
        public bool IndmRead { get; set; }
        /// <summary>
        /// Nullable, so an unset order stays null rather than 0.
        /// </summary>
        public int? IndmOrder { get; set; }
        public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }
        /// <summary>
        /// CircularReference names IndmPlanId, the key declared below, as the counterpart of this
        /// plan object.
        /// </summary>
        [CircularReference(typeof(IndmConfirmationObject), nameof(IndmPlanId))]
        public virtual IndmConfirmationObject IndmPlan { get; set; }
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Key counterparts of IndmEmployee, IndmItem, IndmPassiveStatus and IndmPlan follow.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmItemId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanId { get; set; }
    }
}
