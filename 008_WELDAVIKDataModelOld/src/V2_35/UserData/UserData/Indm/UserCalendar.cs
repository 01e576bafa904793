/*
 * Holds one link between a calendar event and an entity, keyed by calendar, event, user and entity
 * id strings plus an entity type. It implements IData with an id, version bytes, creation and
 * update timestamps, and a deleted flag.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.UserData.UserData.Indm
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    [Schema(nameof(UserData))]
    public class UserCalendar : IData
    {
        #region Properties

        public string CalendarId { get; set; }

        public string EntityId { get; set; }

        public string EntityType { get; set; }

        public string EventId { get; set; }

        public string UserId { get; set; }

        #endregion

        #region IData

        /// <summary>
        /// JsonProperty fixes the lowercase JSON names id, version, createdAt, updatedAt and
        /// deleted, whatever the C# property names.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty(PropertyName = "version")]
        public byte[] Version { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty(PropertyName = "createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// UpdatedAt lacks the NavigationIgnore that Id, Version and CreatedAt carry.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted has only ExportIgnore(true), with no CompareIgnore or NavigationIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [JsonProperty(PropertyName = "deleted")]
        public bool Deleted { get; set; }

        #endregion
    }
}
