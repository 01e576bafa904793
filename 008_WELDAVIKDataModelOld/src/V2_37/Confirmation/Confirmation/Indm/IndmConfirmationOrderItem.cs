/*
 * Abstract base for a confirmation order item, also built directly on GedmOrder rather than on
 * IndmConfirmationOrder. Note, passive status, application type and status are therefore declared
 * again here, alongside priority, operation type, a specific serial number and attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    [CreateUpdate]
    [Schema(name: "Confirmation")]
    public abstract class IndmConfirmationOrderItem : GedmOrder
    {
        /// <summary>
        /// Defaults: empty note rather than null, application type Project and priority NotSet.
        /// </summary>
        protected IndmConfirmationOrderItem()
        {
            IndmNote = string.Empty;
            IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmPriority = IndmPriority.NotSet;
        }

        public string IndmNote { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

        public GedmLocalStatusReference IndmPassiveStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmPriority IndmPriority { get; set; }

        public GedmLocalReference IndmOperationType { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmConfirmationStatus IndmStatus { get; set; }

        public string IndmSpecificSerialNo { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// String key for the IndmOperationType reference, tied by its Reference attribute to
        /// IsdmConfigurationOperationType.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationOperationType))]
        public string IndmOperationTypeId { get; set; }
        /// <summary>
        /// Starts as an empty list, so attachments can be added without a null check.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
    }
}
