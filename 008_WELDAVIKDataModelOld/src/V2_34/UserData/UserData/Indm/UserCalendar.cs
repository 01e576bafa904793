using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.UserData.UserData.Indm
{
    /// <summary>
    /// Sync-only link from a user to a calendar event for some entity, given by EntityType and
    /// EntityId.
    /// </summary>
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    [Schema("UserData")]
    public class UserCalendar : IData
    {
        /// <summary>
        /// This is the defined calendar
        /// </summary>
        public string CalendarId { get; set; }

        /// <summary>
        /// This is the entity id to which the calendar item is attached
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// This is the type of the entity id to which the calendar item is attached
        /// </summary>
        public string EntityType { get; set; }

        /// <summary>
        /// This is the original event id
        /// </summary>
        public string EventId { get; set; }

        public string UserId { get; set; }
        #region IData
        /// <summary>
        /// Id is serialised but excluded from navigation.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The sync metadata is left out of navigation, compare and export, so only the data fields
        /// count when rows are compared.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted is still used in compare and navigation, so a soft delete counts as a change.
        /// </summary>
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
        #endregion
    }
}
