using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Order item for confirmation UI's.
    /// It's the base container to extend the info to support different processes such as Installation and Service processes.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrderItem : GedmOrder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected IndmConfirmationOrderItem()
        {
            // The note starts as an empty string rather than null, so a new order item carries an
            // empty note until one is set.
            IndmNote = string.Empty;
            // New order items default to the project application type; the enum is written as its
            // name through the string enum converter.
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            // Priority starts as NotSet so that an unset priority is told apart from a chosen one;
            // it is also written by name.
            IndmPriority = IndmPriority.NotSet;
        }

        /// <summary>
        /// Note
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Order application type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        /// <summary>
        /// Passive order status
        /// </summary>
        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// Priority
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmPriority IndmPriority { get; set; }

        /// <summary>
        /// Operation type
        /// </summary>
        public GedmLocalReference IndmOperationType { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Documents
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Foreign key for the passive status.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Foreign key for operation type
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmOperationTypeId { get; set; }
    }
}
