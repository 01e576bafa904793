/*
 * Abstract base for confirmation orders that adds a note, business partner contact, passive
 * status, reference order, application type and status to GedmOrder. IndmNote starts as an empty
 * string and the application type as Project.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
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
        /// Uses NullableStringToEnumConverter rather than the StringEnumConverter used for the
        /// application type above.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IndmBusinessPartnerContactId { get; set; }

        /// <summary>
        /// Unlike the contact Id, this Id carries no Reference attribute naming a target type.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }
    }
}
