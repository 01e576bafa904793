/*
 * Abstract base for an activity on top of GedmOrder, holding priority, status, a note, dates, and
 * plain string ids of an item, a resource allocation and a service request.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Enums.Activity;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivity : GedmOrder
    {
        /// <summary>
        /// Only status and resubmission date get values here; priority keeps the enum's zero value,
        /// and the nullable done date stays null until it is set.
        /// </summary>
        protected IndmActivity()
        {
            IndmResubmissionDate = default(DateTimeOffset);
            IndmStatus = IndmActivityStatus.Created;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityPriority IndmActivityPriority { get; set; }

        public DateTimeOffset? IndmDoneDate { get; set; }

        public string IndmItemId { get; set; }

        public string IndmNote { get; set; }

        public string IndmResourceAllocationId { get; set; }

        public DateTimeOffset IndmResubmissionDate { get; set; }

        public string IndmServiceRequestId { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityStatus IndmStatus { get; set; }
    }
}
