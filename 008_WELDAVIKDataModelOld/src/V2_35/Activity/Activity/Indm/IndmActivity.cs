/*
 * Abstract Activity-schema base on GedmOrder holding priority, status, dates, a note and string
 * ids for an item, a resource allocation and a service request. Priority and status are written to
 * JSON by enum name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using WELDAVIK.DataModel.Old.V2_35.Enums.Activity;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivity : GedmOrder
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityPriority IndmActivityPriority { get; set; }

        /// <summary>
        /// Nullable and left null by the constructor, unlike the non-nullable resubmission date.
        /// </summary>
        public DateTimeOffset? IndmDoneDate { get; set; }

        public string IndmItemId { get; set; }

        public string IndmNote { get; set; }

        public string IndmResourceAllocationId { get; set; }

        public DateTimeOffset IndmResubmissionDate { get; set; }

        public string IndmServiceRequestId { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityStatus IndmStatus { get; set; }

        protected IndmActivity()
        {
            IndmResubmissionDate = default(DateTimeOffset);
            // New activities start Created; priority is left at its enum default.
            IndmStatus = IndmActivityStatus.Created;
        }
    }
}
