/*
 * Abstract base for a time entry taken on a device, built on GedmOrder. The constructor sets every
 * property it adds, so a fresh entry has the minimum DateTimeOffset, an empty device string,
 * Offline sync status and CheckIn type.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Enums.Time;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        protected IndmTime()
        {
            IndmDateTime = default(DateTimeOffset);
            IndmDevice = string.Empty;
            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            IndmTimeType = IndmTimeType.CheckIn;
        }

        public DateTimeOffset IndmDateTime { get; set; }

        public string IndmDevice { get; set; }

        /// <summary>
        /// Json.NET writes and reads this enum by its member name instead of its integer value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }
    }
}
