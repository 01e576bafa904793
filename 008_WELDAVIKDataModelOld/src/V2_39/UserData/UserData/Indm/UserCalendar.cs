/*
 * Flat IData record that links a calendar and an event to an entity and a user, all by string. The
 * identity fields serialize through Newtonsoft under lower-case names such as "id" and
 * "createdAt", while the five link fields keep their C# names. The class carries MappingIgnore,
 * Single and ClientSynchronizationOnly.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.UserData.UserData.Indm
{
    [MappingIgnore]
    [Single]
    [ClientSynchronizationOnly]
    [Schema("UserData")]
    public class UserCalendar : IData
    {
        /// <summary>
        /// None of the five link fields carries an attribute; EntityType is a free string, so
        /// nothing here limits which entity kinds it can name.
        /// </summary>
        public string CalendarId { get; set; }
        public string EntityId { get; set; }
        public string EntityType { get; set; }
        public string EventId { get; set; }
        public string UserId { get; set; }
        
        /// <inheritdoc />
        [NavigationIgnore]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "version")]
        [ExportIgnore, CompareIgnore, NavigationIgnore]
        public byte[] Version { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "createdAt")]
        [ExportIgnore, CompareIgnore, NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "updatedAt")]
        [ExportIgnore, CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <inheritdoc />
        [JsonProperty(PropertyName = "deleted")]
        [ExportIgnore]
        public bool Deleted { get; set; }
    }
}
