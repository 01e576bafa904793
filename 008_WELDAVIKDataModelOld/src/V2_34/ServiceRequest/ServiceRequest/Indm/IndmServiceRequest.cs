/*
 * Adds service-request fields to the order base: created and sent dates, a note, a reference order
 * and a status. There is no constructor here, so these start null, and IndmStatus starts at the
 * zero value of its enum.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_34.Enums.ServiceRequest;
using WELDAVIK.DataModel.Old.V2_34.Generic;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequest : GedmOrder
    {
        public DateTimeOffset? IndmCreatedDate { get; set; }

        public string IndmNote { get; set; }

        public string IndmReferenceOrder { get; set; }

        public DateTimeOffset? IndmSentDate { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmServiceRequestStatus IndmStatus { get; set; }
    }
}
