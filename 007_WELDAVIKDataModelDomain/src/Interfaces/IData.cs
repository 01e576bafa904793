/*
 * Base contract for stored records: a string id plus Azure Mobile Services system columns
 * (version, createdAt, updatedAt, deleted) mapped to lower-case JSON names. All system columns are
 * excluded from export, and all except Deleted are also skipped by navigation loading and
 * comparison.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IData
    {
        [NavigationIgnore]
        string Id { get; set; }

        [ExportIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [Version]
        [JsonProperty("version")]
        byte[] Version { get; set; }

        [ExportIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [CreatedAt]
        [JsonProperty("createdAt")]
        DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        [UpdatedAt]
        DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore]
        [Deleted]
        [JsonProperty("deleted", NullValueHandling = NullValueHandling.Ignore)]
        bool Deleted { get; set; }
    }
}
