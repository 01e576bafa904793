/*
 * Abstract base for a recorded time event that extends GedmOrder with a timestamp, device name,
 * sync status and event type. The constructor gives every one of these a non-null starting value,
 * so subclasses start from a known state.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Enums.Time;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_38.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        #region Constructors

        protected IndmTime()
        {
            // default(DateTimeOffset) is DateTimeOffset.MinValue (year 1, zero offset), so a time
            // that was never set can be found by comparing with MinValue.
            IndmDateTime = default(DateTimeOffset);
            // Set to empty rather than null, so readers of IndmDevice need no null check unless a
            // caller later assigns null.
            IndmDevice = string.Empty;
            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            IndmTimeType = IndmTimeType.CheckIn;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Date and time when action happen
        /// </summary>
        public DateTimeOffset IndmDateTime { get; set; }

        /// <summary>
        /// Current device name
        /// </summary>
        public string IndmDevice { get; set; }

        /// <summary>
        /// Status of sync
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        /// <summary>
        /// Type of current time
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }

        #endregion
    }
}
