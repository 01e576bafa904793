/*
 * Abstract service request order that adds creation and sent dates, a note, a reference order and
 * a status to GedmOrder.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequest : GedmOrder
    {
        public DateTimeOffset? IndmCreatedDate { get; set; }

        public string IndmNote { get; set; }

        public string IndmReferenceOrder { get; set; }

        public DateTimeOffset? IndmSentDate { get; set; }

        /// <summary>
        /// The property is a non-nullable enum, so it keeps the enum's default value until it is
        /// set or read from JSON.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmServiceRequestStatus IndmStatus { get; set; }
    }
}
