/*
 * Abstract base for a time record in the Time schema, adding to GedmOrder a timestamp, a device
 * string and two enums that JSON writes by member name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Enums.Time;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_34.Time.Time.Indm
{
    [Schema("Time")]
	[CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        public DateTimeOffset IndmDateTime { get; set; }

        public string IndmDevice { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }

        protected IndmTime()
        {
            IndmDateTime = default(DateTimeOffset);
            IndmDevice = string.Empty;
            // New records start as an offline check-in with an empty device string rather than
            // null.
            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            IndmTimeType = IndmTimeType.CheckIn;
        }
	}
}
