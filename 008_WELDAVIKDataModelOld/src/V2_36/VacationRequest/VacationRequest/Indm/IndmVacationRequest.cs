/*
 * Abstract vacation-request model over GedmOrder. It holds a start and an end, how the duration is
 * counted, a workflow state, and a free-text reason and address.
 */
namespace WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_36.Enums.VacationRequest;
    using WELDAVIK.DataModel.Old.V2_36.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;

    [Schema(ModuleEnum.VacationRequest)]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        /// <summary>
        /// Because the class is abstract, this public constructor is reachable only from derived
        /// constructors. Both dates start at default(DateTimeOffset), while the address and reason
        /// stay null.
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
