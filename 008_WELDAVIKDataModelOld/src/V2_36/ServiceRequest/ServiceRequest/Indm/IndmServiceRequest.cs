/*
 * Abstract service-request order that adds creation and sent dates, a note, a reference order and
 * a status to GedmOrder. It declares no constructor, so the strings and dates start null and
 * IndmStatus starts at the enum's zero value.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
    public abstract class IndmServiceRequest : GedmOrder
    {        
        public DateTimeOffset? IndmCreatedDate { get; set; }

        public string IndmNote { get; set; }
        
        public string IndmReferenceOrder { get; set; }

        public DateTimeOffset? IndmSentDate { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public Enums.ServiceRequest.IndmServiceRequestStatus IndmStatus { get; set; }        

    }
}
