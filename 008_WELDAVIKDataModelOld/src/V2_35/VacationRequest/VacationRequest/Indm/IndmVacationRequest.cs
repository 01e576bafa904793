/*
 * Abstract base for vacation requests on GedmOrder. It holds start and end times, a duration type,
 * a request state, an address and a reason, and serialises both enums by name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Enums.VacationRequest;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        /// <summary>
        /// Defaults are all-day duration, Created state, and a default DateTimeOffset for start and
        /// end. Address and reason are left null.
        /// </summary>
        public IndmVacationRequest()
        {
            IndmDurationType = IndmDurationType.Allday;

            IndmEnd = default(DateTimeOffset);

            IndmRequestState = IndmVacationRequestState.Created;

            IndmStart = default(DateTimeOffset);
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
