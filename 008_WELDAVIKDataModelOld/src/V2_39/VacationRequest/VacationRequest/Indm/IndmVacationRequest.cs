/*
 * Abstract base for vacation requests built on GedmOrder, holding a start, an end, a duration
 * type, a request state, and free-text address and reason fields. The constructor gives the enums
 * and dates starting values; the two text fields stay null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_39.Enums.VacationRequest;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        public IndmVacationRequest()
        {
            // A new request starts as Allday and Created, with both dates at
            // default(DateTimeOffset), which is DateTimeOffset.MinValue.
            IndmDurationType = IndmDurationType.Allday;
            IndmEnd = default(DateTimeOffset);
            IndmRequestState = IndmVacationRequestState.Created;
            IndmStart = default(DateTimeOffset);
        }

        #region Fields

        /// <summary>
        /// StringEnumConverter writes this enum by its member name, and IndmRequestState is written
        /// the same way.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmDurationType IndmDurationType { get; set; }

        public DateTimeOffset IndmEnd { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmVacationRequestState IndmRequestState { get; set; }

        public DateTimeOffset IndmStart { get; set; }

        public string IndmVacationAddress { get; set; }

        public string IndmVacationReason { get; set; }

        #endregion Fields
    }
}
