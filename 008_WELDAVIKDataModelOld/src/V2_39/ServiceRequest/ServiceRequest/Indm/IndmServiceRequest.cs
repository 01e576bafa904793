/*
 * Abstract service request in the ServiceRequest schema. It adds creation and sent dates, a note,
 * a reference order and a status to GedmOrder.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.ServiceRequest;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm
{
    [CreateUpdate]
    [Schema(SchemaAttribute.ServiceRequest)]
    public abstract class IndmServiceRequest : GedmOrder
    {
        public DateTimeOffset? IndmCreatedDate { get; set; }
        public string IndmNote { get; set; }
        public string IndmReferenceOrder { get; set; }
        public DateTimeOffset? IndmSentDate { get; set; }
        /// <summary>
        /// The status passes through NullableStringToEnumConverter in JSON. The property itself is
        /// not nullable, so it keeps the enum's default value until something assigns it.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmServiceRequestStatus IndmStatus { get; set; }

        #region Constructors
        /// <summary>
        /// The constructor is empty, so IndmNote and IndmReferenceOrder stay null.
        /// </summary>
        protected IndmServiceRequest()
        {
           
        }
        #endregion Contructors
    }
}
