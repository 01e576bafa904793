/*
 * Abstract V2_37 vacation request base that adds duration type, start and end, request state,
 * address and reason to GedmOrder. Both enums serialize as member names through
 * StringEnumConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Enums.VacationRequest;

namespace WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Indm
{
    [Schema(nameof(V2_37.VacationRequest))]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        /// <summary>
        /// Start and End are non-nullable, so an unset request holds default(DateTimeOffset),
        /// 0001-01-01 with offset zero, not null. The Created state set here keeps a new request
        /// out of export in IsdmVacationRequestHeader.CanExport until the state changes.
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
