/*
 * Flat, client-synchronized record that links a user's calendar event to an entity through id and
 * type strings. Its bookkeeping fields have their JSON names fixed in lower camel case.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_36.UserData.UserData.Indm
{
    [Schema(ModuleEnum.UserData)]
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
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
        /// Newtonsoft writes this byte array as a base64 string under the name version.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }
        /// <summary>
        /// UpdatedAt does not carry the NavigationIgnore attribute that Id, Version and CreatedAt
        /// have.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public Boolean Deleted { get; set; }
    }
}
