/*
 * Abstract base for confirmation orders, adding to GedmOrder a note, an application type, a
 * business partner contact, a passive status, a reference order and a confirmation status. Its
 * protected constructor sets the note to an empty string and the application type to Project.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrder : GedmOrder
    {
        protected IndmConfirmationOrder()
        {
            this.IndmNote = string.Empty;
            this.IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
        }

        public GedmLocalReference IndmBusinessPartnerContact { get; set; }
        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        public GedmLocalStatusReference IndmPassiveStatus { get; set; }
        public string IndmReferenceOrder { get; set; }

        /// <summary>
        /// The constructor does not set IndmStatus, so a new order holds the enum's default value,
        /// zero.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmBusinessPartnerContactId { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }
    }
}
