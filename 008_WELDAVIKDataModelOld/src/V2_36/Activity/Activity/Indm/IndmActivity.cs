/*
 * Abstract base for activity records built on GedmOrder. The constructor gives a value to the
 * resubmission date and the status. Priority and status are written to JSON by enum member name
 * rather than by number.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Enums.Activity;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate()]
    public abstract class IndmActivity : GedmOrder
    {
        protected IndmActivity()
        {
            // The property is non-nullable, so it starts at DateTimeOffset.MinValue. IndmDoneDate,
            // by contrast, is nullable and starts null.
            IndmResubmissionDate = DateTimeOffset.MinValue;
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
