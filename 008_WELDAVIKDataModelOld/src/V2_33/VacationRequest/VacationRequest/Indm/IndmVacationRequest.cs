/*
 * Abstract base for a vacation request that adds start, end, duration type, state, address and
 * reason to GedmOrder. The constructor sets the enums to Allday and Created and both dates to
 * DateTimeOffset's minimum, while the two strings stay null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Enums.VacationRequest;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        #region Ctor
        /// <summary>
        /// The constructor is public, but because the class is abstract it only runs as part of
        /// building a derived type such as IsdmVacationRequest.
        /// </summary>
        public IndmVacationRequest()
        {
            IndmDurationType = IndmDurationType.Allday;
            IndmEnd = new DateTimeOffset();
            IndmRequestState = IndmVacationRequestState.Created;
            IndmStart = new DateTimeOffset();
        }
        #endregion

        #region Properties
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmDurationType IndmDurationType
        {
            get; set;
        }

        public DateTimeOffset IndmEnd
        {
            get; set;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmVacationRequestState IndmRequestState
        {
            get; set;
        }

        public DateTimeOffset IndmStart
        {
            get; set;
        }

        public string IndmVacationAddress { get; set; }

        public string IndmVacationReason { get; set; }
        #endregion
    }
}
