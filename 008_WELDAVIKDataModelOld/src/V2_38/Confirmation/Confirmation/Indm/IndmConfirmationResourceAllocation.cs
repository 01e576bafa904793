/*
 * Abstract base that assigns a resource, by default a person, to a confirmation, holding the
 * employee, item, time manager, passive status, status and read flag. It owns the child lists that
 * the entry and material classes point back into. IndmActuals and IndmResiduals hold
 * IndmConfirmationObject rows, told apart by which of their two allocation keys is set, and
 * IndmMaterialActuals and IndmMaterialPlan hold IndmConfirmationMaterial rows in the same way.
 * IndmPlan with IndmPlanId links one IndmConfirmationObject as the plan, the inverse of that
 * entry's IndmConfirmationResourceAllocations.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// The class attributes name IndmEmployee and IndmLogin for notification, and IndmEmployee as
    /// the employee property. A rename of IndmEmployee touches both the nameof and the string
    /// literal.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    [Notification("IndmEmployee", "IndmLogin")]
    [Employee(nameof(IndmEmployee))]
    public abstract class IndmConfirmationResourceAllocation : GedmResource
    {
        protected IndmConfirmationResourceAllocation()
        {
            this.IndmNote = string.Empty;
            this.IndmRead = false;
            this.IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
        }

        [DoNotRemove]
        public virtual GedmLocalReference IndmEmployee { get; set; }

        public virtual GedmLocalReference IndmItem { get; set; }

        public string IndmNote { get; set; }

        public bool IndmRead { get; set; }

        public int? IndmOrder { get; set; }

        public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// CircularReference names IndmConfirmationObject and IndmPlanId, marking the loop in which
        /// that entry also lists this allocation through IndmConfirmationResourceAllocations.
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
        /// Unlike the other child lists, IndmServiceCodeList and IndmMaterialPlan carry no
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

        /// <summary>
        /// Both this Id and IndmEmployeeId reference IsdmConfigurationEmployeeResource, so the time
        /// manager comes from the same configuration type as the employee.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmTimeManagerId { get; set; }
    }
}
