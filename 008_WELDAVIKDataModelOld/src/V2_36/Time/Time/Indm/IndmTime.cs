/*
 * Abstract time-entry model built on GedmOrder. It gives each new entry fixed starting values, and
 * the concrete IsdmTime extends it with employee and pause-reason links.
 */
namespace WELDAVIK.DataModel.Old.V2_36.Time.Time.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_36.Enums.Time;
    using WELDAVIK.DataModel.Old.V2_36.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;

    [Schema(ModuleEnum.Time)]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        /// <summary>
        /// The timestamp starts at default(DateTimeOffset), which is 0001-01-01 with a zero offset,
        /// and the device starts as an empty string rather than null.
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
        /// <summary>
        /// StringEnumConverter writes this enum and IndmTimeType by their names instead of their
        /// numeric values.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }
    }
}
