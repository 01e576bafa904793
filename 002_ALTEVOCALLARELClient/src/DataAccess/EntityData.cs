/*
 * Base class for entity types: maps the id and system columns to their JSON names and tags them
 * with the mobile-service attributes for created, updated, version and deleted metadata. Identity
 * is defined only by Id.
 */
using System;
using Microsoft.WindowsAzure.MobileServices;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public abstract class EntityData : IData
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [CreatedAt]
        [JsonProperty(PropertyName = "createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [UpdatedAt]
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [Version]
        [JsonProperty(PropertyName = "version")]
        public byte[] Version { get; set; }

        [Deleted]
        [JsonProperty(PropertyName = "deleted")]
        public bool Deleted { get; set; }

        /// <summary>
        /// Compares Ids trimmed and case-insensitively, with null treated as empty. For example, "
        /// Ab1" equals "aB1 ", and two objects with null Ids are equal. Any IData can match, not
        /// only EntityData.
        /// </summary>
        public override bool Equals(object obj)
            => string.Equals(Id?.Trim() ?? "", ((obj as IData)?.Id?.Trim() ?? ""), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Uses the same trimming and comparer as Equals, so objects that are equal also hash alike
        /// in sets and dictionaries.
        /// </summary>
        public override int GetHashCode()
            => StringComparer.OrdinalIgnoreCase.GetHashCode(Id?.Trim() ?? "");
    }
}
