/*
 * Abstract base for a vacation request on top of GedmOrder, holding the period, how it is counted,
 * its state, and a free-text address and reason. Its enum properties travel as member names in
 * JSON.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Enums.VacationRequest;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        /// <summary>
        /// Starts a request as Created and Allday with both ends at the minimum DateTimeOffset;
        /// address and reason are not set here and stay null until assigned.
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
