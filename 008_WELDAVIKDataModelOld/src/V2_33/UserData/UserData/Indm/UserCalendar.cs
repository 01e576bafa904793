/*
 * Client-synchronized record tying a calendar and an event to a user and to an entity given by id
 * and type name. Only the last five members carry fixed camel-case JSON names; Version, CreatedAt
 * and UpdatedAt default to null and Deleted defaults to false.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_33.UserData.UserData.Indm
{
    [MappingIgnore, Single, ClientSynchronizationOnly, Schema("UserData")]
    public class UserCalendar : IData
    {
        public string CalendarId { get; set; }
        public string EntityId { get; set; }
        public string EntityType { get; set; }
        public string EventId { get; set; }
        public string UserId { get; set; }
        [JsonProperty("id"), NavigationIgnore(true)]
        public string Id { get; set; }
        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string.
        /// </summary>
        [JsonProperty("version"), NavigationIgnore(true), CompareIgnore, ExportIgnore(true)]
        public byte[] Version { get; set; }
        [JsonProperty("createdAt"), NavigationIgnore(true), CompareIgnore, ExportIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }
        [JsonProperty("updatedAt"), NavigationIgnore(true), CompareIgnore, ExportIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }
        [JsonProperty("deleted"), ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
