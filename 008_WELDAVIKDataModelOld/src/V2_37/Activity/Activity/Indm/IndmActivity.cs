/*
 * Abstract activity model over GedmOrder. It holds priority, status, resubmission and done dates,
 * a note, and string ids for the related item, resource allocation and service request.
 */
namespace WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_37.Enums.Activity;
    using WELDAVIK.DataModel.Old.V2_37.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;

    [Schema(GedmSchemaName.Activity)]
    [CreateUpdate]
    public abstract class IndmActivity : GedmOrder
    {
        /// <summary>
        /// IndmActivityPriority is not set here, so it starts at the enum value 0. IndmDoneDate
        /// starts null, while IndmResubmissionDate starts at default(DateTimeOffset).
        /// </summary>
        protected IndmActivity()
        {
            IndmResubmissionDate = default(DateTimeOffset);
            IndmStatus = IndmActivityStatus.Created;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityPriority IndmActivityPriority { get; set; }
        public DateTimeOffset? IndmDoneDate { get; set; }
        public String IndmItemId { get; set; }
        public String IndmNote { get; set; }
        public String IndmResourceAllocationId { get; set; }
        public DateTimeOffset IndmResubmissionDate { get; set; }
        public String IndmServiceRequestId { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityStatus IndmStatus { get; set; }
    }
}
