/*
 * Abstract activity built on GedmOrder, holding a priority and a status (both written by name), a
 * resubmission date, an optional done date, a note, and string links to an item, a resource
 * allocation and a service request.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Indm;

using System;
using Domain.Attributes;
using Enums.Activity;
using Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[Schema("Activity")]
[CreateUpdate]
public abstract class IndmActivity : GedmOrder
{
    protected IndmActivity()
    {
        // The constructor sets only the resubmission date and the status. IndmActivityPriority
        // keeps its enum's zero member, and the strings start as null.
        IndmResubmissionDate = new DateTimeOffset();
        IndmStatus = IndmActivityStatus.Created;
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmActivityPriority IndmActivityPriority { get; set; }

    /// <summary>
    /// Nullable, unlike IndmResubmissionDate, which always holds a value.
    /// </summary>
    public DateTimeOffset? IndmDoneDate { get; set; }

    public string IndmItemId { get; set; }

    public string IndmNote { get; set; }

    public string IndmResourceAllocationId { get; set; }

    public DateTimeOffset IndmResubmissionDate { get; set; }

    public string IndmServiceRequestId { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmActivityStatus IndmStatus { get; set; }
}
