/*
 * Abstract service request order in the ServiceRequest schema, marked CreateUpdate. It adds
 * created and sent dates, a note, a reference order and a status to GedmOrder, and leaves all of
 * them unset at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Enums.ServiceRequest;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm
{
    [Schema(GedmSchemaName.ServiceRequest)]
    [CreateUpdate]
    public abstract class IndmServiceRequest : GedmOrder
    {
        public DateTimeOffset? IndmCreatedDate { get; set; }
        public string IndmNote { get; set; }
        public string IndmReferenceOrder { get; set; }
        public DateTimeOffset? IndmSentDate { get; set; }

        /// <summary>
        /// Has no constructor default, so a new request holds the enum's zero value.
        /// IsdmServiceRequestHeader.CanExport treats zero as not exportable.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmServiceRequestStatus IndmStatus { get; set; }

        protected IndmServiceRequest() : base()
        {
        }
    }
}
