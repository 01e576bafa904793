/*
 * Flat record that links a user and a calendar event to some entity by string ids, with no
 * navigation links or logic of its own. Newtonsoft attributes serialize the last five properties
 * under the fixed JSON names id, version, createdAt, updatedAt and deleted, whatever the C# names
 * are.
 */
using Newtonsoft.Json;
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.UserData.UserData.Indm
{
    [MappingIgnore]
    [Single]
    [Schema(nameof(V2_37.UserData))]
    [ClientSynchronizationOnly]
    public class UserCalendar : IData
    {
        public string CalendarId { get; set; }
        public string EntityId { get; set; }
        /// <summary>
        /// EntityType is a plain string, so nothing here checks that it names a real type.
        /// </summary>
        public string EntityType { get; set; }
        public string EventId { get; set; }
        public string UserId { get; set; }

        #region Response projection
        //Minimal response projection

        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// UpdatedAt is the only metadata field here without NavigationIgnore.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted is a non-nullable bool, so a payload that lacks the field leaves it false.
        /// </summary>
        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
        #endregion
    }
}
