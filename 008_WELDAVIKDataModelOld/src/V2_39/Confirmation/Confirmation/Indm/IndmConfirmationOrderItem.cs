using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Předmět na úrovni položky.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrderItem : GedmOrder
    {
        /// <summary>
        /// Attachment Nested object
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Insert)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// IndmConfirmationOrderItem constructor
        /// </summary>
        protected IndmConfirmationOrderItem()
        {
            // The note is an empty string by default, the same as on orders.
            IndmNote = string.Empty;
            // Order items default to the project application type, as orders do.
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            // Priority begins as NotSet, so an unset priority is told apart from any real
            // priority.
            IndmPriority = IndmPriority.NotSet;
        }
        #region Navigation Properties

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
        /// Status(Isdm konfigurace)
        /// </summary>
        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        /// <summary>
        /// Priority
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmPriority IndmPriority { get; set; }

        /// <summary>
        /// Druh operace(Isdm konfigurace)
        /// </summary>
        public GedmLocalReference IndmOperationType { get; set; }

        /// <summary>
        /// Status activ
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        /// <summary>
        /// Identifické sériové číslo 
        /// </summary>
        public string IndmSpecificSerialNo { get; set; }
        #endregion

        #region Specific Attributes
        /// <summary>
        /// Jméno zaměstnance do pole v RPT
        /// </summary>
        public string IndmUserPositionName { get; set; }

        /// <summary>
        /// Fakturační typ(Isdm konfigurace)
        /// </summary>
        public GedmLocalReference IndmBillingType { get; set; }
        #endregion

        #region Attributes for import/export

        /// <summary>
        /// Status(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Druh operace(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationOperationType))]
        public string IndmOperationTypeId { get; set; }

        /// <summary>
        /// Fakturační typ(Isdm konfigurace)
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationBillingType))]
        public string IndmBillingTypeId { get; set; }

        #endregion
    }
}
