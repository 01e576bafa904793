/*
 * Abstract base for a vacation request that adds to GedmOrder a start and end, a duration type, a
 * request state, an address and a reason.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Enums.VacationRequest;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_38.VacationRequest.VacationRequest.Indm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    public abstract class IndmVacationRequest : GedmOrder
    {
        #region Constructors

        /// <summary>
        /// The class is abstract, so only subclasses run this; address and reason are left null.
        /// </summary>
        public IndmVacationRequest()
        {
            IndmDurationType = IndmDurationType.Allday;
            IndmEnd = default(DateTimeOffset);
            // Created is the one state in which IsdmVacationRequestHeader.CanExport returns false.
            // A newly built request therefore stays unexported until its state is changed.
            IndmRequestState = IndmVacationRequestState.Created;
            // Start and end both begin at DateTimeOffset.MinValue, so an unset range reads as zero
            // length in year 1.
            IndmStart = default(DateTimeOffset);
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Duration type of current vacation
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmDurationType IndmDurationType { get; set; }

        /// <summary>
        /// End time 
        /// </summary>
        public DateTimeOffset IndmEnd { get; set; }

        /// <summary>
        /// Status of request
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmVacationRequestState IndmRequestState { get; set; }

        /// <summary>
        /// Start of vacation
        /// </summary>
        public DateTimeOffset IndmStart { get; set; }

        /// <summary>
        /// Vacation address
        /// </summary>
        public string IndmVacationAddress { get; set; }

        /// <summary>
        /// Vacation reason
        /// </summary>
        public string IndmVacationReason { get; set; }

        #endregion
    }
}
