using WELDAVIK.DataModel.Domain.Attributes;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;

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
    public abstract class IndmConfirmationOrderItem : GedmOrder
    {
        /// <summary>
        /// Gets or sets the detailed data of the objekt.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } =
            new List<IndmAttachment>();


        /// <summary>
        /// Initializes a new instance of the <see cref="IndmConfirmationOrderItem" /> class.
        /// </summary>
        protected IndmConfirmationOrderItem()
        {
            // Order items share the order defaults of empty note and project application type, and
            // add a priority that starts as not set.
            IndmNote = string.Empty;
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            // Priority is written as its enum name, so renaming an enum member changes the
            // exchanged text.
            IndmPriority = IndmPriority.NotSet;
            
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets the type of the order application.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        /// <summary>
        /// Gets or sets the passive status.
        /// </summary>
        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmPriority IndmPriority { get; set; }

        /// <summary>
        /// Gets or sets the type of the process.
        /// </summary>
        public GedmLocalReference IndmOperationType { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmPassiveStatus navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmPassiveStatus navigation property.
        /// </value>
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmOperationType navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmOperationType navigation property.
        /// </value>
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmOperationTypeId { get; set; }
    }
}
