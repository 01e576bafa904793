/*
 * Abstract base for time entries built on GedmOrder, holding a timestamp, a device string, a sync
 * status and a time type. The constructor gives every field a starting value, so a new entry holds
 * no nulls.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_39.Enums.Time;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        protected IndmTime()
        {
            // default(DateTimeOffset) is DateTimeOffset.MinValue with a zero offset; the property
            // is not nullable, so a new entry holds that value until one is assigned.
            IndmDateTime = default(DateTimeOffset);
            IndmDevice = string.Empty;
            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            IndmTimeType = IndmTimeType.CheckIn;
        }

        public DateTimeOffset IndmDateTime { get; set; }
        public string IndmDevice { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum by its member name instead of its number;
        /// IndmTimeType below is written the same way.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }
    }
}
