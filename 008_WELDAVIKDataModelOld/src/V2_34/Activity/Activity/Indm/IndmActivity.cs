/*
 * Abstract base for an activity built on GedmOrder. It adds priority, status, an optional done
 * date, a resubmission date, a note, and string ids of an item, a resource allocation and a
 * service request.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Enums.Activity;
using WELDAVIK.DataModel.Old.V2_34.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivity : GedmOrder
    {
        #region Properties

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

        protected IndmActivity()
        {
            // IndmResubmissionDate is non-nullable and starts at DateTimeOffset's minimum, while
            // IndmDoneDate stays null and IndmActivityPriority keeps the enum's zero value.
            IndmResubmissionDate = new DateTimeOffset();
            IndmStatus = IndmActivityStatus.Created;
        }

        #endregion
    }
}
