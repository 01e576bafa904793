/*
 * Abstract base for a confirmed resource allocation. It gathers what is recorded for one
 * employee's work: actual and residual objects, costs, planned and used materials, checklist,
 * service codes and documents, together with a note, read flag, order, status and a link to the
 * plan. Each reference comes with a string key in the References region. Concrete subclasses such
 * as the project and service allocations named by IndmConfirmationServiceCodeItem supply the
 * entity.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Notification("IndmEmployee", "IndmLogin")]
    [Employee("IndmEmployee")]
    public abstract class IndmConfirmationResourceAllocation : GedmResource
    {
        #region Constructors
        /// <summary>
        /// Gives a new allocation an empty note instead of null, an unread state and Person as its
        /// application type. IndmStatus is left at the enum's zero value.
        /// </summary>
        protected IndmConfirmationResourceAllocation()
        {
            IndmNote = string.Empty;
            IndmRead = false;
            IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
        }
        #endregion Constructors

        #region Attributes/Properties

        /// <summary>
        /// Actuals and residuals are both lists of IndmConfirmationObject and are told apart only
        /// by the property that holds them. ImportConflictResolution(Update) sits on actuals,
        /// costs, residuals and material actuals, but not on checklist, service codes, material
        /// plan or documents.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();

        [DoNotRemove]
        public virtual GedmLocalReference IndmEmployee { get; set; }

        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();

        public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();

        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();

        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();

        /// <summary>
        /// Same element type as IndmMaterialActuals, so plan and actuals are two separate lists
        /// rather than one list with a flag.
        /// </summary>
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public virtual GedmLocalReference IndmItem { get; set; }

        public string IndmNote { get; set; }

        public bool IndmRead { get; set; }

        /// <summary>
        /// Nullable, so null means no order was given, which is different from 0.
        /// </summary>
        public int? IndmOrder { get; set; }

        public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// The attribute names IndmPlanId through nameof, which keeps this navigation tied to that
        /// key property across renames.
        /// </summary>
        [CircularReference(typeof(IndmConfirmationObject), nameof(IndmPlanId))]
        public virtual IndmConfirmationObject IndmPlan { get; set; }

        /// <summary>
        /// StringEnumConverter writes the member name, for example Person, instead of its numeric
        /// value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }

        /// <summary>
        /// The property is not nullable, so an allocation that never sets it holds the enum's zero
        /// value.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        #endregion Attributes/Properties

        #region References

        /// <summary>
        /// These string keys pair with the reference properties above: IndmEmployee, IndmItem,
        /// IndmPassiveStatus and IndmPlan.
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

        #endregion References
    }
}
