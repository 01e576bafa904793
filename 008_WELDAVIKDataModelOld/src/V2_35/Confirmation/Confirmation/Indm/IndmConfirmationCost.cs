using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// GEDM Object for Exchange Format
    /// </summary>
    /// <remarks>
    /// This class is needed to exchange the specific GEDM entity between service and clients.
    /// It represents a exact copy of the GEDM object, but is independent of the database - uncoupled.
    /// </remarks>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Gets or sets the attached documents of the object.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } =
            new List<IndmAttachment>();


        /// <summary>
        /// Initializes a new instance of the <see cref="IndmConfirmationCost" /> class.
        /// </summary>
        public IndmConfirmationCost()
        {
            // Every field gets a non-null, non-zero-risk starting value so that a freshly built
            // cost compares and serializes predictably; the factor starts at 1 rather than 0 so
            // that a factor applied to IndmCosts leaves the amount unchanged until one is set.
            IndmActualCostFactor = 1;
            // Text fields start as empty strings, not null, so a new cost carries no null strings
            // into comparison or export.
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            // Cost amount starts at zero; with the factor of 1 above, 1 × 0 still gives zero until
            // real values are filled in.
            IndmCosts = 0;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
            // IndmIsDeleted is not mapped, ignored by comparison and by the repository, and read
            // through a converter with default false, so a missing or null JSON value still ends
            // up false here.
            IndmIsDeleted = false;
        }

        /// <summary>
        /// Gets or sets the cost factor.
        /// </summary>
        public int IndmActualCostFactor { get; set; }

        /// <summary>
        /// Gets or sets the configuration cost type.
        /// </summary>
        public GedmLocalReference IndmConfigurationCostType { get; set; }

        /// <summary>
        /// Gets or sets the calculation of the costs.
        /// </summary>
        public string IndmCostBase { get; set; }

        /// <summary>
        /// Gets or sets the currency of the costs.
        /// </summary>
        public string IndmCostCurrency { get; set; }

        /// <summary>
        /// Gets or sets the kind of costs.
        /// </summary>
        public string IndmCostType { get; set; }

        /// <summary>
        /// Gets or sets the unit of the costs.
        /// </summary>
        public GedmLocalReference IndmCostUnit { get; set; }

        /// <summary>
        /// Gets or sets the costs.
        /// </summary>
        public decimal IndmCosts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is deleted].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is deleted]; otherwise, <c>false</c>.
        /// </value>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets the dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </summary>
        /// <value>
        /// The dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </value>
        [Relationship("IndmConfirmationResourceAllocation", "IndmCosts")]
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationResourceAllocation navigation property.
        /// This property is not marked payload related. It must be set to null before being send to the service.
        /// </summary>
        /// <value>
        /// The IndmConfirmationResourceAllocation navigation property.
        /// </value>
        [NavigationIgnore(true)]
        [CompareIgnore()]
        [ExportIgnore(true)]
        [JsonIgnore()]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Gets or sets the dynamic update target for the Global Unique Id of a IndmConfirmationObject.
        /// </summary>
        /// <value>
        /// The dynamic update target for the Global Unique Id of a IndmConfirmationObject.
        /// </value>
        [Relationship("IndmConfirmationObject", "IndmCosts")]
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationObject navigation property.
        /// This property is not marked payload related. It must be set to null before being send to the service.
        /// </summary>
        /// <value>
        /// The IndmConfirmationObject navigation property.
        /// </value>
        [NavigationIgnore(true)]
        [CompareIgnore()]
        [ExportIgnore(true)]
        [JsonIgnore()]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmCostUnit navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmCostUnit navigation property.
        /// </value>
        [ExportIgnore(true)]
        [CompareIgnore()]
        public string IndmCostUnitId { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmConfigurationCostType navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmConfigurationCostType navigation property.
        /// </value>
        [ExportIgnore(true)]
        [CompareIgnore()]
        public string IndmConfigurationCostTypeId { get; set; }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <returns>All child Items</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // An attachment of a cost points back through IndmConfirmationCostId; the property
            // name must match the foreign key name on IndmAttachment or navigation will not find
            // the children.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationCostId", true)
            };
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>The one Parent</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // A cost can hang under a confirmation object or under either kind of resource
            // allocation; both allocation rules share the single
            // IndmConfirmationResourceAllocationId key, so only the allocation type tells project
            // and service parents apart.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), "IndmConfirmationObjectId", typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationCost), true)
            };
        }
    }
}
