/*
 * Abstract base for a confirmation resource allocation on Generic.GedmResource, grouping the work
 * recorded against an employee and an item. That work includes actual and residual confirmation
 * objects, costs, a checklist, service-code entries, actual and planned materials, and documents.
 * The class-level Notification and Employee attributes refer to the IndmEmployee property by name
 * as a string, so renaming it would need those strings changed too. Every collection starts as an
 * empty List. The constructor defaults the note to empty, the read flag to false and the
 * application type to Person. Each reference is held as a navigation property with a separate
 * string id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;

#pragma warning disable CS0169

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    //------------------------------------------------------------------------------------------------------------
    // Interfaces
    //------------------------------------------------------------------------------------------------------------
    #region Interfaces
    #endregion

    //------------------------------------------------------------------------------------------------------------
    // Classes
    //------------------------------------------------------------------------------------------------------------
    #region Classes

    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    [NotificationAttribute("IndmEmployee", "IndmLogin")]
    [EmployeeAttribute("IndmEmployee")]
    public abstract class IndmConfirmationResourceAllocation : Generic.GedmResource
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors

        protected IndmConfirmationResourceAllocation()
        {
            // An empty string rather than null, so a new allocation always has a usable note.
            IndmNote = string.Empty;
            // Explicitly false, which matches the bool default; a new allocation starts as not
            // read.
            IndmRead = false;
            // New allocations default to the Person application type.
            IndmResourceApplicationType = Enums.Confirmation.IndmConfirmationResourceApplicationType.Person;
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Construction Properties
        //------------------------------------------------------------------------------------------------------------
        #region Construction Properties
        [DoNotRemove]
        public virtual Generic.GedmLocalReference IndmEmployee { get; set; }
        /// <summary>
        /// Navigation to the item. Its id is held separately in IndmItemId.
        /// </summary>
        public virtual Generic.GedmLocalReference IndmItem { get; set; }

        /// <summary>
        /// Actuals and residuals share the IndmConfirmationObject type and are told apart only by
        /// which list holds them. Both carry the Delete import conflict resolution.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Delete)]
        public virtual ICollection<IndmConfirmationObject> IndmActuals { get; set; } = new List<IndmConfirmationObject>();
        /// <summary>
        /// Despite the blank line that follows, this attribute applies to IndmCosts, giving costs
        /// the same Delete conflict resolution as actuals.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Delete)]

        public virtual ICollection<IndmConfirmationCost> IndmCosts { get; set; } = new List<IndmConfirmationCost>();
        /// <summary>
        /// The checklist has no ImportConflictResolution attribute, unlike actuals, costs,
        /// residuals and material actuals.
        /// </summary>
        public virtual ICollection<IndmConfirmationChecklistItem> IndmChecklist { get; set; } = new List<IndmConfirmationChecklistItem>();
        /// <summary>
        /// Each entry points back here through
        /// IndmConfirmationServiceCodeItem.IndmConfirmationResourceAllocationId, whose Relationship
        /// attribute names this property.
        /// </summary>
        public virtual ICollection<IndmConfirmationServiceCodeItem> IndmServiceCodeList { get; set; } = new List<IndmConfirmationServiceCodeItem>();
        /// <summary>
        /// Residuals hold the same object type as IndmActuals and use the same Delete resolution on
        /// import.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Delete)]
        public virtual ICollection<IndmConfirmationObject> IndmResiduals { get; set; } = new List<IndmConfirmationObject>();
        /// <summary>
        /// Material actuals carry Delete resolution, while IndmMaterialPlan below, of the same
        /// element type, does not.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Delete)]
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialActuals { get; set; } = new List<IndmConfirmationMaterial>();
        /// <summary>
        /// Planned materials share the element type of IndmMaterialActuals but have no conflict
        /// resolution attribute.
        /// </summary>
        public virtual ICollection<IndmConfirmationMaterial> IndmMaterialPlan { get; set; } = new List<IndmConfirmationMaterial>();
        /// <summary>
        /// Documents attached to this allocation, with the same element type as
        /// IndmConfirmationOrderItem.IndmDocuments.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties
        public string IndmNote { get; set; }
        /// <summary>
        /// Defaults to false in the constructor.
        /// </summary>
        public bool IndmRead { get; set; }
        /// <summary>
        /// Nullable, so null marks an allocation with no order value, which is distinct from zero.
        /// </summary>
        public int? IndmOrder { get; set; }
        /// <summary>
        /// Navigation to the passive status, paired with IndmPassiveStatusId.
        /// </summary>
        public virtual Generic.GedmLocalStatusReference IndmPassiveStatus { get; set; }
        /// <summary>
        /// The CircularReference attribute names IndmConfirmationObject and the IndmPlanId property
        /// below. The plan object is of the same type as the entries in IndmActuals and
        /// IndmResiduals.
        /// </summary>
        [CircularReference(typeof(IndmConfirmationObject), "IndmPlanId")]
        public virtual IndmConfirmationObject IndmPlan { get; set; }

        /// <summary>
        /// Written and read as the enum member's name through StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Enums.Confirmation.IndmConfirmationResourceApplicationType IndmResourceApplicationType { get; set; }
        /// <summary>
        /// Not set in the constructor, so it starts at the enum's zero value. It uses
        /// NullableStringToEnumConverter, unlike the application type.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public Enums.Confirmation.IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Id counterpart of IndmEmployee, the property that the class-level Notification and
        /// Employee attributes name.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmEmployeeId { get; set; }
        /// <summary>
        /// Id counterpart of IndmItem.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmItemId { get; set; }
        /// <summary>
        /// Id counterpart of IndmPassiveStatus.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmPassiveStatusId { get; set; }
        /// <summary>
        /// Id counterpart of IndmPlan, and the property named in the CircularReference attribute on
        /// IndmPlan.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmPlanId { get; set; }

        #endregion
    }
    #endregion
}
