using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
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
    public class IndmConfirmationMaterial : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Gets or sets the detailed data of the objekt.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } =
            new List<IndmAttachment>();


        /// <summary>
        /// Initializes a new instance of the <see cref="IndmConfirmationMaterial" /> class.
        /// </summary>
        public IndmConfirmationMaterial()
        {
            // Materials start billable and installed, while the other state flags start false; the
            // nullable flags still begin with a concrete value so only an explicit null from input
            // leaves them unset.
            IndmBillable = true;
            IndmIsCustomerStock = false;
            IndmIsDismantled = false;
            IndmIsInstalled = true;
            IndmIsReplaced = false;
            IndmIsScrapped = false;
            // New materials default to a planned productive entry until the caller says otherwise.
            IndmObjectType = IndmConfirmationObjectType.Plan;
            IndmType = IndmConfirmationType.Productive;
            // Volume is nullable but starts at zero, so null only appears when input sets it.
            IndmVolume = 0;
            // Same not-mapped deletion flag as on the other confirmation entities; it defaults to
            // false and is read as false when JSON omits it.
            IndmIsDeleted = false;
        }

        /// <summary>
        /// Gets or sets the batch number.
        /// </summary>
        public string IndmBatchNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is billable].
        /// </summary>
        public bool IndmBillable { get; set; }

        /// <summary>
        /// Gets or sets the external reference id.
        /// </summary>
        public string IndmExternalReferenceId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is customer stock.
        /// </summary>
        public bool? IndmIsCustomerStock { get; set; }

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
        /// Gets or sets a value indicating whether [is dismantled].
        /// </summary>
        public bool? IndmIsDismantled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is installed].
        /// </summary>
        public bool? IndmIsInstalled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is replaced].
        /// </summary>
        public bool? IndmIsReplaced { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is scrapped].
        /// </summary>
        public bool? IndmIsScrapped { get; set; }

        /// <summary>
        /// Gets or sets the Material.
        /// </summary>
        public GedmLocalReference IndmMaterial { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets the type of the object.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationObjectType IndmObjectType { get; set; }

        /// <summary>
        /// Gets or sets the serial no dismantled.
        /// </summary>
        public string IndmSerialNoDismantled { get; set; }

        /// <summary>
        /// Gets or sets the serial no installed.
        /// </summary>
        public string IndmSerialNoInstalled { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationType IndmType { get; set; }

        /// <summary>
        /// Gets or sets the volume.
        /// </summary>
        public decimal? IndmVolume { get; set; }

        /// <summary>
        /// Gets or sets the unit of the volume.
        /// </summary>
        public GedmLocalReference IndmVolumeUnit { get; set; }

        /// <summary>
        /// Gets or sets the warehouse.
        /// </summary>
        public string IndmWarehouse { get; set; }

        /// <summary>
        /// Gets or sets the warehouse detail.
        /// </summary>
        public string IndmWarehouseDetail { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmVolumeUnit navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmVolumeUnit navigation property.
        /// </value>
        [ExportIgnore(true)]
        [CompareIgnore()]
        public string IndmVolumeUnitId { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmMaterial navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmMaterial navigation property.
        /// </value>
        [ExportIgnore(true)]
        [CompareIgnore()]
        public string IndmMaterialId { get; set; }

        /// <summary>
        /// Gets or sets the dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </summary>
        /// <value>
        /// The dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </value>
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialActuals")]
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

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
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Gets or sets the dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </summary>
        /// <value>
        /// The dynamic update target for the Global Unique Id of a IndmConfirmationResourceAllocation.
        /// </value>
        [Relationship("IndmConfirmationResourceAllocation", "IndmMaterialPlan")]
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmPlanResourceAllocationId { get; set; }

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
        public IndmConfirmationResourceAllocation IndmPlanResourceAllocation { get; set; }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <returns>All child Items</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments of a material point back through IndmConfirmationMaterialId; the name
            // must match the key on IndmAttachment.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationMaterialId", true)
            };
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>The one Parent</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // A material has two possible parent keys, actual and plan allocation, each reachable
            // from a project or a service allocation, which gives four rules; the rule order pairs
            // each key with both allocation types.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), "IndmPlanResourceAllocationId", typeof(IndmConfirmationMaterial), true)
            };
        }
    }
}
