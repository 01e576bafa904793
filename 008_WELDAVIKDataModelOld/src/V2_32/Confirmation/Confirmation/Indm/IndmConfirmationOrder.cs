/*
 * Abstract base for confirmation orders, extending GedmOrder with a note, application type,
 * status, passive status, reference order and business-partner contact. The protected constructor
 * lets only derived classes create it and sets the note empty and the application type to Project.
 * Each of the two GedmLocalReference fields has an id string that export and comparison skip.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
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

        public GedmLocalReference IndmBusinessPartnerContact { get; set; }

        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        public string IndmReferenceOrder { get; set; }

        /// <summary>
        /// Not set by the constructor, so it starts at the enum's default value of zero; it is read
        /// and written through NullableStringToEnumConverter.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        #region references

        /// <summary>
        /// Key strings for the contact and passive-status references, without Relationship
        /// attributes, unlike parent links elsewhere.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmBusinessPartnerContactId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        #endregion references
    }
}
