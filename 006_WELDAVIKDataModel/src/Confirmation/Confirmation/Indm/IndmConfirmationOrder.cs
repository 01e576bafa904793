/*
 * Abstract base for confirmation orders, adding a note, application type, status, passive status,
 * reference order and business-partner contact to GedmOrder. Subclasses get an empty note and the
 * Project application type from the protected constructor.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema(Schemas.Confirmation)]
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
        /// Status uses NullableStringToEnumConverter, while the application type above uses the
        /// standard StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// The contact id names IsdmConfigurationContact as its Reference target, next to the
        /// IndmBusinessPartnerContact local reference.
        /// </summary>
        [Reference(typeof(IsdmConfigurationContact)), ExportIgnore(true), CompareIgnore]
        public string IndmBusinessPartnerContactId { get; set; }

        /// <summary>
        /// Unlike the contact id above, this id carries no Reference target type, only the compare
        /// and export markers.
        /// </summary>
        [CompareIgnore, ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }
    }
}
