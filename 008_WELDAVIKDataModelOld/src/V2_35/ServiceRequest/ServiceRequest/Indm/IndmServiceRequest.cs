namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Converters;
    using WELDAVIK.DataModel.Old.V2_35.Enums.ServiceRequest;
    using WELDAVIK.DataModel.Old.V2_35.Generic;

    /// <summary>
    /// Represents the Initiator Data Model Service Request.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequest : GedmOrder
    {
        /// <summary>
        /// Gets or sets the creation date of the service request.
        /// </summary>
        public DateTimeOffset? IndmCreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the note of the service request.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets the reference order of the service request.
        /// </summary>
        public string IndmReferenceOrder { get; set; }

        /// <summary>
        /// Gets or sets the sent date of the service request.
        /// </summary>
        public DateTimeOffset? IndmSentDate { get; set; }

        /// <summary>
        /// Gets or sets the status of the indm request.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmServiceRequestStatus IndmStatus { get; set; }
    }
}
