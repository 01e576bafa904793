/*
 * Abstract V2_38 activity base that adds priority, status, done and resubmission dates, a note and
 * links to an item, resource allocation and service request on top of GedmOrder. Priority and
 * status serialize as enum names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Enums.Activity;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Indm
{
    [Schema(nameof(V2_38.Activity))]
    [CreateUpdate]
    public abstract class IndmActivity : GedmOrder
    {
        /// <summary>
        /// The constructor sets IndmStatus to Created and IndmResubmissionDate to its default, but
        /// leaves IndmActivityPriority unset, so priority starts at the enum's zero value.
        /// </summary>
        protected IndmActivity()
        {
            IndmResubmissionDate = default(DateTimeOffset);
            IndmStatus = IndmActivityStatus.Created;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmActivityPriority IndmActivityPriority { get; set; }
        /// <summary>
        /// IndmDoneDate is nullable, whereas IndmResubmissionDate is not, so an unset resubmission
        /// date reads as DateTimeOffset.MinValue and never as null.
        /// </summary>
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
