/*
 * Abstract base for confirmation orders. It adds to GedmOrder a business-partner contact, a
 * passive status, a reference order, a note, an application type and a status. Its protected
 * constructor runs for every derived order and sets only the note and the application type.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrder : GedmOrder
    {
        protected IndmConfirmationOrder()
        {
            IndmNote = string.Empty;
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
        }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmBusinessPartnerContactId { get; set; }

        public GedmLocalReference IndmBusinessPartnerContact { get; set; }

        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        public string IndmReferenceOrder { get; set; }

        /// <summary>
        /// The constructor does not set this, so a new order keeps the enum's zero value until it
        /// is assigned or deserialized.
        /// </summary>
        [JsonConverter(typeof(Domain.Converters.NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }
    }
}
