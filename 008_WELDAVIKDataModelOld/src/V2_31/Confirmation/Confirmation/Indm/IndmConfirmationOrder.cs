/*
 * Serves as the abstract base for confirmation orders, adding to GedmOrder a note, an application
 * type, a business partner contact and a passive status (each reference beside its own string
 * key), plus a reference order and a status.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrder : GedmOrder
    {
        /// <summary>
        /// Protected because the class is abstract: derived orders start with an empty note and
        /// application type Project. IndmStatus is not set, so it holds the enum value zero until
        /// assigned.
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

        /// <summary>
        /// Both key strings carry ExportIgnore and CompareIgnore, while the references they sit
        /// beside do not.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmBusinessPartnerContactId { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmPassiveStatusId { get; set; }

        public string IndmReferenceOrder { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }
    }
}
