using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_38.UserData.UserData.Indm
{
    /// <summary>
    /// Link between a user and a calendar event for a related entity. It is only synchronized to
    /// clients.
    /// </summary>
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    [Schema("UserData")]
    public class UserCalendar : IData
    {
        #region Properties

        /// <summary>
        /// Reference on existing Calendar
        /// </summary>
        public string CalendarId { get; set; }

        /// <summary>
        /// Reference on related entity like : GoalTask, ...
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// This part of description together with <see cref="EntityId"/> tells which entity is related on User
        /// </summary>
        public string EntityType { get; set; }

        /// <summary>
        /// Reference on existing CalendarEvent
        /// </summary>
        public string EventId { get; set; }

        /// <summary>
        /// Reference on user
        /// </summary>
        public string UserId { get; set; }

        #region GedmSynchronization

        /// <summary>
        /// Unique identifier of an object
        /// </summary>
        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Entity version
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        /// <summary>
        /// Date and time of creating record in GEDM
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Date and time of updating record in GEDM
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Mark if object is removed in GEDM
        /// </summary>
        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
        #endregion
        #endregion
    }
}
