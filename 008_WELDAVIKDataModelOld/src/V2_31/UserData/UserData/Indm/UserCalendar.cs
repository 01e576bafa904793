/*
 * Calendar link for a user that ties a calendar event to an entity by id and type name. It is
 * synchronized to clients only and left out of mapping. The last five properties carry the record
 * bookkeeping under the lowercase JSON names id, version, createdAt, updatedAt and deleted.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.UserData.UserData.Indm
{
    [ClientSynchronizationOnly]
    [Single]
    [MappingIgnore]
    [Schema("UserData")]
    public class UserCalendar : IData
    {
        public string CalendarId { get; set; }

        public string EntityId { get; set; }

        public string EntityType { get; set; }

        public string EventId { get; set; }

        public string UserId { get; set; }

        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        /// <summary>
        /// Nullable, so a record that has not been stamped keeps null for createdAt, and likewise
        /// for updatedAt.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
