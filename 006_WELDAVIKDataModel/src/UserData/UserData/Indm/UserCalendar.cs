/*
 * Links a user's calendar event to an entity, which is identified by an id and a type string, and
 * carries the IData record fields for id, version, timestamps and deletion. Its attributes mark it
 * for client synchronization only and place it in the UserData schema.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace WELDAVIK.DataModel.UserData.UserData.Indm
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    [Schema("UserData")]
    public class UserCalendar : IData
    {
        public string CalendarId { get; set; }
        public string EntityId { get; set; }
        public string EntityType { get; set; }

        public string EventId { get; set; }
        public string UserId { get; set; }

        /// <summary>
        /// The JsonProperty names give these fields lowercase JSON keys; Deleted carries only
        /// ExportIgnore, so unlike the timestamps it still takes part in comparison.
        /// </summary>
        [NavigationIgnore]
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
        [ExportIgnore, CompareIgnore, NavigationIgnore]
        [Newtonsoft.Json.JsonProperty("version")]
        public byte[] Version { get; set; }
        [ExportIgnore, CompareIgnore, NavigationIgnore]
        [Newtonsoft.Json.JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }
        [ExportIgnore, CompareIgnore]
        [Newtonsoft.Json.JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore]
        [Newtonsoft.Json.JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
