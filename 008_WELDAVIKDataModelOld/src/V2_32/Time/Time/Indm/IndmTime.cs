/*
 * Abstract time entry built on GedmOrder, holding a timestamp, a device string and two enums that
 * JSON writes by name. The protected constructor gives every field a non-null starting value, so
 * derived types never begin with a null here.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Time.Time.Indm;

using System;
using Domain.Attributes;
using Enums.Time;
using Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[Schema("Time")]
[CreateUpdate]
public abstract class IndmTime : GedmOrder
{
    protected IndmTime()
    {
        // A new DateTimeOffset is the type's default minimum value, not the current time.
        IndmDateTime = new DateTimeOffset();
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
