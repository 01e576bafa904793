/*
 * Abstract time entry order in the Time schema that adds a timestamp, a device, a sync status and
 * a time type to GedmOrder. The constructor sets the timestamp to default(DateTimeOffset), the
 * device to empty, the sync status to Offline and the type to CheckIn. A new entry is therefore an
 * offline check-in at the minimum date, with both enums written to JSON by name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Enums.Time;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Time.Time.Indm
{
    [Schema(GedmSchemaName.Time)]
    [CreateUpdate]
    public abstract class IndmTime : GedmOrder
    {
        protected IndmTime() : base()
        {
            this.IndmDateTime = default(DateTimeOffset);
            this.IndmDevice = string.Empty;
            this.IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            this.IndmTimeType = IndmTimeType.CheckIn;
        }

        public DateTimeOffset IndmDateTime { get; set; }

        public string IndmDevice { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }
    }
}
