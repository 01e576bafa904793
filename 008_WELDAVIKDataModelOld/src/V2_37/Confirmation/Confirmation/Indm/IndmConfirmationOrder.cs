/*
 * Abstract base for a confirmation order, built on GedmOrder. It adds a contact and a passive
 * status, each stored as a reference object plus a string id, along with a note, a reference
 * order, an application type and a status.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    [CreateUpdate]
    [Schema(name: "Confirmation")]
    public abstract class IndmConfirmationOrder : GedmOrder
    {
        /// <summary>
        /// The note starts as an empty string rather than null, and the application type starts as
        /// Project.
        /// </summary>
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
        /// Status goes through NullableStringToEnumConverter, while the application type above is
        /// written as its enum name by StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IndmBusinessPartnerContactId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmPassiveStatusId { get; set; }
    }
}
