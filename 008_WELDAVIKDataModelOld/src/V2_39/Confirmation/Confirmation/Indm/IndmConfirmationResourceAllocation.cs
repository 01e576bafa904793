using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Plánované zdroje a organizační vazby
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    [Notification("IndmEmployee", "IndmLogin")]
    [Employee(nameof(IndmEmployee))]
    public abstract class IndmConfirmationResourceAllocation : GedmResource
    {
        /// <summary>
        /// Actual confirmations
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Insert)]
        public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();

        /// <summary>
        /// Costs of IndmConfirmationResourceAllocation
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Insert)]
        public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();

        /// <summary>
        /// Checklist
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();

        /// <summary>
        /// List of service codes
        /// </summary>
        public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();

        /// <summary>
        /// Residual Potvrzení
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Insert)]
        public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();

        /// <summary>
        /// Collection of actual materials
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Insert)]
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();

        /// <summary>
        /// Collection of planned materials
        /// </summary>
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();

        /// <summary>
        /// Collection of attachments
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Insert)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// IndmConfirmationResourceAllocation constructor
        /// </summary>
        protected IndmConfirmationResourceAllocation()
        {
            // The note defaults to an empty string and IndmRead starts false, so every new
            // allocation is unread.
            IndmNote = string.Empty;
            IndmRead = false;
            // The resource type defaults to Person, so an allocation counts as a person's
            // allocation unless it is set otherwise.
            IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person;
        }

        #region Navigation Properties

        /// <summary>
        /// Zaměstnanec(Isdm konfigurace)
        /// </summary>
        [DoNotRemove]
        public virtual GedmLocalReference IndmEmployee { get; set; }

        /// <summary>
        /// Položka (Materiálová databáze)
        /// </summary>
        public virtual GedmLocalReference IndmItem { get; set; }

        /// <summary>
        /// Poznámka
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Přečteno
        /// </summary>
        public bool IndmRead { get; set; }

        /// <summary>
        /// Pořadí(Isdm potvrzení)
        /// </summary>
        public int? IndmOrder { get; set; }

        /// <summary>
        /// Pasivní status(Isdm konfigurace)
        /// </summary>
        public virtual GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance
        /// </summary>
        [CircularReference(typeof(IndmConfirmationObject), nameof(IndmPlanId))]
        public virtual IndmConfirmationObject IndmPlan { get; set; }

        /// <summary>
        /// Typ potvrzení
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }

        /// <summary>
        /// Správce pracovní doby(Isdm konfigurace)
        /// </summary>
        public virtual GedmLocalReference IndmTimeManager { get; set; }

        /// <summary>
        /// Status potvrzení
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }
        #endregion

        #region Attributes for import/export

        /// <summary>
        /// Zaměstnanec(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmEmployeeId { get; set; }

        /// <summary>
        /// Položka (Materiálová databáze)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationMaterial))]
        public string IndmItemId { get; set; }

        /// <summary>
        /// Pasivní status(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Plán Isdm potvrzení zaměstnance
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPlanId { get; set; }

        /// <summary>
        /// Správce pracovní doby(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmTimeManagerId { get; set; }
        #endregion
    }
}
