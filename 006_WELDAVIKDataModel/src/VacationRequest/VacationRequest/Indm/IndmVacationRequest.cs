/*
 * Abstract base for a vacation request, holding start and end times, a duration type, a request
 * state, and free-text address and reason fields. The constructor makes a new request an all-day
 * request in the Created state. It leaves both start and end at the default DateTimeOffset value,
 * so callers must supply the real dates.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Enums.VacationRequest;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        public IndmVacationRequest()
        {
            IndmDurationType = IndmDurationType.Allday;
            IndmEnd = default;
            IndmRequestState = IndmVacationRequestState.Created;
            IndmStart = default;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmDurationType IndmDurationType { get; set; }

        public DateTimeOffset IndmEnd { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmVacationRequestState IndmRequestState { get; set; }

        public DateTimeOffset IndmStart { get; set; }

        public string IndmVacationAddress { get; set; }

        public string IndmVacationReason { get; set; }
    }
}
