/*
 * Abstract vacation request built on GedmOrder, holding a start and an end, a duration type and a
 * request state (both written by name), plus a free-text address and reason. Nothing here checks
 * that IndmStart comes before IndmEnd.
 */
namespace WELDAVIK.DataModel.Old.V2_32.VacationRequest.VacationRequest.Indm;

using System;
using Domain.Attributes;
using Enums.VacationRequest;
using Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[Schema("VacationRequest")]
[CreateUpdate]
public abstract class IndmVacationRequest : GedmOrder
{
    /// <summary>
    /// Because the class is abstract, only derived constructors run this. It sets Allday, Created
    /// and default timestamps, but leaves the address and reason null.
    /// </summary>
    public IndmVacationRequest()
    {
        IndmDurationType = IndmDurationType.Allday;
        IndmEnd = new DateTimeOffset();
        IndmRequestState = IndmVacationRequestState.Created;
        IndmStart = new DateTimeOffset();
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
