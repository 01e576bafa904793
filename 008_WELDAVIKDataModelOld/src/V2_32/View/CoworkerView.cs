/*
 * Flat record that joins an order item, one of its resource allocations and the assigned
 * employee's first and last names, linked by string ids. It implements IData with lowercase-named
 * bookkeeping fields.
 */
namespace WELDAVIK.DataModel.Old.V2_32.View;

using System;
using Domain.Attributes;
using Domain.Converters;
using Domain.Interfaces;
using Enums.Confirmation;
using Newtonsoft.Json;

[MappingIgnore]
[Single]
[ClientSynchronizationOnly]
public class CoworkerView : IData
{
    public string OrderId { get; set; }

    public string OrderItemId { get; set; }

    public string ResourceAllocationId { get; set; }

    /// <summary>
    /// Uses NullableStringToEnumConverter instead of StringEnumConverter. The property type is
    /// non-nullable IndmConfirmationStatus, so how a null or missing JSON value is mapped depends
    /// entirely on that converter.
    /// </summary>
    [JsonConverter(typeof(NullableStringToEnumConverter))]
    public IndmConfirmationStatus ResourceAllocationStatus { get; set; }

    public string EmployeeId { get; set; }

    public string ContactId { get; set; }

    public string OrderItemName { get; set; }

    public string OrderReference { get; set; }

    public string EmployeeFirstName { get; set; }

    public string EmployeeLastName { get; set; }

    public string ResourceAllocationName { get; set; }

    /// <summary>
    /// Nullable, unlike the enum status, so a missing start stays null instead of taking a default.
    /// </summary>
    public DateTimeOffset? ResourceAllocationStart { get; set; }

    /// <summary>
    /// These bookkeeping fields carry no ignore attributes, unlike the same fields on UserCalendar.
    /// </summary>
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("version")]
    public byte[] Version { get; set; }

    [JsonProperty("createdAt")]
    public DateTimeOffset? CreatedAt { get; set; }

    [JsonProperty("updatedAt")]
    public DateTimeOffset? UpdatedAt { get; set; }

    [JsonProperty("deleted")]
    public bool Deleted { get; set; }
}
