/*
 * Abstract base for confirmation order items, built on GedmOrder. It adds a note, enum-typed
 * application type, priority and status, local references for passive status and operation type
 * with their string keys, and a list of attached documents. Its constructor gives derived items
 * non-zero defaults.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm {
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrderItem : GedmOrder {
        /// <summary>
        /// Starts empty so derived items can add attachments without a null check.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
        /// <summary>
        /// Protected because the class is abstract. It fills in an empty note, the Project
        /// application type and the NotSet priority, so a new item never holds a null note or an
        /// enum's zero value for these two.
        /// </summary>
        protected IndmConfirmationOrderItem() {
            IndmNote = string.Empty;
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmPriority = IndmPriority.NotSet;
        }

        public string IndmNote { get; set; }
        /// <summary>
        /// StringEnumConverter writes and reads the enum by name rather than by number.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }
        /// <summary>
        /// Reference object; IndmPassiveStatusId below carries its key.
        /// </summary>
        public GedmLocalStatusReference IndmPassiveStatus { get; set; }
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public IndmPriority IndmPriority { get; set; }
        public GedmLocalReference IndmOperationType { get; set; }
        /// <summary>
        /// The status goes through the project's NullableStringToEnumConverter instead of
        /// StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Key counterpart of IndmOperationType.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmOperationTypeId { get; set; }
    }
}
