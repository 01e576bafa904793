using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Resource allocation
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    [Notification("IndmEmployee",
        "IndmLogin")]
    [Employee("IndmEmployee")]
    public abstract class IndmConfirmationResourceAllocation : GedmResource
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected IndmConfirmationResourceAllocation()
        {
            // The note starts empty rather than null, matching the order item.
            IndmNote = string.Empty;
            // A new allocation is unread until the flag is set.
            IndmRead = false;
            // New allocations default to the person application type, which is written as its name
            // through the string enum converter.
            IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
        }

        /// <summary>
        /// Employee using <see cref="GedmLocalReference"/>
        /// </summary>
        [DoNotRemove]
        public virtual GedmLocalReference IndmEmployee { get; set; }

        /// <summary>
        /// Item
        /// </summary>
        public virtual GedmLocalReference IndmItem { get; set; }

        /// <summary>
        /// Actuals
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();

        /// <summary>
        /// Actuals costs
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        /// <summary>
        /// Note
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Checklist
        /// </summary>
        public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();

        /// <summary>
        /// Service code list
        /// </summary>
        public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();

        /// <summary>
        /// Read
        /// </summary>
        public bool IndmRead { get; set; }

        /// <summary>
        /// Order
        /// </summary>
        public int? IndmOrder { get; set; }

        /// <summary>
        /// Passive status
        /// </summary>
        public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// Plan
        /// </summary>
        [CircularReference(typeof(IndmConfirmationObject), nameof(IndmPlanId))]
        public virtual IndmConfirmationObject IndmPlan { get; set; }

        /// <summary>
        /// Application type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }

        /// <summary>
        /// Residuals
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();

        /// <summary>
        /// Status
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Material actuals
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();

        /// <summary>
        /// Material plan
        /// </summary>
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();

        /// <summary>
        /// Documents
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Foreign key for the service employee.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmEmployeeId { get; set; }

        /// <summary>
        /// Foreign key for the service item.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmItemId { get; set; }

        /// <summary>
        /// Foreign key for the passive status.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Foreign key for the plan.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanId { get; set; }
    }
}
