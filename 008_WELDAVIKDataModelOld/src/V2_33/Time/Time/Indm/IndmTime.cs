/*
 * Abstract base for a time-recording entry. It adds a timestamp, a device string and two enums to
 * GedmOrder, and the protected constructor gives each of them a non-null default.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Enums.Time;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_33.Time.Time.Indm
{
    [Schema("Time")]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        #region Ctor
        protected IndmTime()
        {
            // new DateTimeOffset() is 0001-01-01 00:00 at offset zero, so an unset time reads as
            // that minimum, not as null.
            IndmDateTime = new DateTimeOffset();
            IndmDevice = String.Empty;
            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            IndmTimeType = IndmTimeType.CheckIn;
        }
        #endregion

        #region Properties
        public DateTimeOffset IndmDateTime { get; set; }

        public string IndmDevice { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }

        #endregion
    }
}
