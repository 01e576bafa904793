/*
 * Abstract base for assigning a resource, by default a person, to confirmation work. Its employee,
 * item, time manager and passive status are each kept as a reference plus a string id. Its
 * collections are the far ends of links declared on the confirmation types: IndmActuals and
 * IndmResiduals receive confirmation objects, and IndmMaterialActuals and IndmMaterialPlan receive
 * material lines. IndmPlan points back to a single confirmation object through IndmPlanId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Both class attributes name the IndmEmployee property; the Notification attribute also names
    /// IndmLogin.
    /// </summary>
    [CreateUpdate]
    [Schema(name: "Confirmation")]
    [Notification("IndmEmployee", "IndmLogin")]
    [Employee("IndmEmployee")]
    public abstract class IndmConfirmationResourceAllocation : GedmResource
    {
        /// <summary>
        /// Starts with an empty note, unread, and Person as the resource application type.
        /// </summary>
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

        public int? IndmOrder { get; set; }

        public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// The CircularReference attribute names IndmPlanId as the key for this link; a
        /// confirmation object lists its allocations through its
        /// IndmConfirmationResourceAllocations collection.
        /// </summary>
        [CircularReference(typeof(IndmConfirmationObject), "IndmPlanId")]
        public virtual IndmConfirmationObject IndmPlan { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }

        public virtual GedmLocalReference IndmTimeManager { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmEmployeeId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationMaterial))]
        public string IndmItemId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmPassiveStatusId { get; set; }

        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmTimeManagerId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmPlanId { get; set; }

        /// <summary>
        /// Four collections carry the Update conflict resolution for import: IndmActuals,
        /// IndmCosts, IndmResiduals and IndmMaterialActuals. IndmChecklist, IndmServiceCodeList,
        /// IndmMaterialPlan and IndmDocuments do not.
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

        /// <summary>
        /// Planned materials; each line points here through its IndmPlanResourceAllocationId.
        /// </summary>
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
    }
}
