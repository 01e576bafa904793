/*
 * Flat record that ties a user and a calendar event to an entity of a named type, all by string
 * ids. It implements IData with an id, a version, two timestamps and a deleted flag, each under a
 * lowercase JSON name.
 */
namespace WELDAVIK.DataModel.Old.V2_32.UserData.UserData.Indm;

using System;
using Domain.Attributes;
using Domain.Interfaces;
using Newtonsoft.Json;

[Schema("UserData")]
[Single]
[ClientSynchronizationOnly]
[MappingIgnore]
public class UserCalendar : IData
{
    public string CalendarId { get; set; }

    public string EntityId { get; set; }

    public string EntityType { get; set; }

    public string EventId { get; set; }

    public string UserId { get; set; }

    [NavigationIgnore(true)]
    [JsonProperty("id")]
    public string Id { get; set; }

    /// <summary>
    /// Version is an opaque byte array. No code in this class reads it or sets it.
    /// </summary>
    [ExportIgnore(true)]
    [CompareIgnore]
    [NavigationIgnore(true)]
    [JsonProperty("version")]
    public byte[] Version { get; set; }

    /// <summary>
    /// Both timestamps are nullable, and Newtonsoft writes them as null by default when they are
    /// unset.
    /// </summary>
    [ExportIgnore(true)]
    [CompareIgnore]
    [NavigationIgnore(true)]
    [JsonProperty("createdAt")]
    public DateTimeOffset? CreatedAt { get; set; }

    [ExportIgnore(true)]
    [CompareIgnore]
    [NavigationIgnore(true)]
    [JsonProperty("updatedAt")]
    public DateTimeOffset? UpdatedAt { get; set; }

    /// <summary>
    /// Unlike Version and the timestamps, Deleted has no CompareIgnore or NavigationIgnore
    /// attribute.
    /// </summary>
    [ExportIgnore(true)]
    [JsonProperty("deleted")]
    public bool Deleted { get; set; }
}
