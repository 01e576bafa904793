/*
 * Abstract base for time records on GedmOrder. It holds a timestamp, a device string and two
 * enums, which StringEnumConverter writes to JSON as names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Enums.Time;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        /// <summary>
        /// Defaults are a default DateTimeOffset, an empty device string, Offline sync status and
        /// the CheckIn type, so a new record's device is never null.
        /// </summary>
        protected IndmTime()
        {
            IndmDateTime = default(DateTimeOffset);

            IndmDevice = string.Empty;

            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;

            IndmTimeType = IndmTimeType.CheckIn;
        }

        public DateTimeOffset IndmDateTime { get; set; }

        public string IndmDevice { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }
    }
}
