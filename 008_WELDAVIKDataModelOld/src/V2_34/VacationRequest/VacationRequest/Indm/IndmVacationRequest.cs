using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using WELDAVIK.DataModel.Old.V2_34.Enums.VacationRequest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Indm
{
    /// <summary>
    /// Shared vacation request fields; enums are written as their names.
    /// </summary>
    [Schema("VacationRequest")]
	[CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        /// <summary>
        /// Specifies the duration type of the vacation (whole day; half day morning; half day afternoon)
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmDurationType IndmDurationType { get; set; }

        /// <summary>
        /// Ending point of the vacation duration.
        /// </summary>
        public DateTimeOffset IndmEnd { get; set; }

        /// <summary>
        /// Specifies the state of the vacation request (requested; approved; sick leave; rejected).
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmVacationRequestState IndmRequestState { get; set; }

        /// <summary>
        /// Beginning point of the vacation duration.
        /// </summary>
        public DateTimeOffset IndmStart { get; set; }

        /// <summary>
        /// Specifies the address of the vacation location if a vacation address exists.
        /// </summary>
        public string IndmVacationAddress { get; set; }

        /// <summary>
        /// Specifies the reason of the vacation request if a vacation reason exists.
        /// </summary>
        public string IndmVacationReason { get; set; }

        /// <summary>
        /// A new request starts as Allday in the Created state; Start and End hold the default
        /// DateTimeOffset until set, and nothing here checks that Start comes before End.
        /// </summary>
        public IndmVacationRequest()
        {
            IndmDurationType = IndmDurationType.Allday;
            IndmEnd = default(DateTimeOffset);
            IndmRequestState = IndmVacationRequestState.Created;
            IndmStart = default(DateTimeOffset);
        }
	}
}
