/*
 * Abstract service-request order adding created and sent dates, a note, a reference order and a
 * status to GedmOrder. It defines no constructor, so the note and reference order start null and
 * both dates unset.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_38.Enums.ServiceRequest;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;

[Schema(nameof(ServiceRequest))]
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
