using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Předmět z ERP systému.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrder : GedmOrder
    {
        /// <summary>
        /// IndmConfirmationOrder constructor
        /// </summary>
        protected IndmConfirmationOrder()
        {
            // The note starts as an empty string rather than null, so a new order exports an empty
            // note.
            IndmNote = string.Empty;
            // Orders default to the project application type; any other type has to be set
            // explicitly.
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
        }
        #region Navigation Properties

        /// <summary>
        /// Kontaktní osoba objednatele(Isdm konfigurace)
        /// </summary>
        public GedmLocalReference IndmBusinessPartnerContact { get; set; }
        #endregion

        /// <summary>
        /// Poznámka
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Typ příslušnosti předmětu pro aplikaci
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        /// <summary>
        /// Pasivní status(Isdm konfigurace)
        /// </summary>
        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// Referenční číslo objednávky
        /// </summary>
        public string IndmReferenceOrder { get; set; }

        /// <summary>
        /// Aktuální Isdm status předmětu z potvrzení
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Kontaktní osoba objednatele(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IndmBusinessPartnerContactId { get; set; }

        /// <summary>
        /// Pasivní status(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }
    }
}
