/*
 * Abstract base for confirmation order items built on GedmOrder. It repeats the order's note,
 * passive status, application type and status fields and adds priority, operation type, a specific
 * serial number, a user position name and attached documents. New items start with an empty note,
 * the Project application type and priority NotSet.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public abstract class IndmConfirmationOrderItem : GedmOrder
    {
        protected IndmConfirmationOrderItem()
        {
            this.IndmNote = string.Empty;
            this.IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
            this.IndmPriority = IndmPriority.NotSet;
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

        public string IndmUserPositionName { get; set; }

        /// <summary>
        /// Marked with the Update conflict-resolution type for import. The collection is
        /// initialized to an empty list, so it is never null on a new item.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmPassiveStatusId { get; set; }

        /// <summary>
        /// Id string paired with IndmOperationType; its Reference attribute names the configuration
        /// operation type.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationOperationType))]
        public string IndmOperationTypeId { get; set; }
    }
}
