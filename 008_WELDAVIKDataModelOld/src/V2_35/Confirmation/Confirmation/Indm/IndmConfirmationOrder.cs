using WELDAVIK.DataModel.Old.V2_35.Generic;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Attributes;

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
    public abstract class IndmConfirmationOrder : GedmOrder
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="IndmConfirmationOrder" /> class.
        /// </summary>
        protected IndmConfirmationOrder()
        {
            // Orders start with an empty note and the project application type; the derived order
            // type is expected to change the application type where it differs.
            IndmNote = string.Empty;
            // The status is read through a nullable string converter, so it keeps whatever the
            // enum default is when input has no status.
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            
        }

        /// <summary>
        /// Gets or sets the business partner contact.
        /// </summary>
        public GedmLocalReference IndmBusinessPartnerContact { get; set; }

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
        /// Gets or sets the reference order.
        /// </summary>
        public string IndmReferenceOrder { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmBusinessPartnerContact navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmBusinessPartnerContact navigation property.
        /// </value>
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmBusinessPartnerContactId { get; set; }

        /// <summary>
        /// Gets or sets the Global Unique Id of the IndmPassiveStatus navigation property.
        /// </summary>
        /// <value>
        /// The Global Unique Id of the IndmPassiveStatus navigation property.
        /// </value>
        [CompareIgnore()]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }
    }
}
