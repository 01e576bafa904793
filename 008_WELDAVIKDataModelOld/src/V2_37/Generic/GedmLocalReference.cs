/*
 * Holds a reference to an entity by entity type and local id, as an ILocalReference in the Gedm
 * schema marked Single. The constructor sets the entity type, the global id and the local id to
 * empty strings, so none of them starts as null. Id, Version, the timestamps and Deleted stay at
 * their type defaults.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    [Single]
    public class GedmLocalReference : ILocalReference
    {
        public GedmLocalReference()
        {
            GedmEntityType = String.Empty;
            GedmGlobalId = string.Empty;
            GedmLocalId = String.Empty;
        }

        public string GedmEntityType { get; set; }
        public string GedmLocalId { get; set; }

        /// <summary>
        /// Left out of JSON, unlike GedmLocalId, which is serialized as a plain string.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [NavigationIgnore]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [CompareIgnore] [ExportIgnore] [NavigationIgnore]
        public byte[] Version { get; set; }

        [CompareIgnore] [ExportIgnore] [NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }
        [CompareIgnore][ExportIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore]
        public bool Deleted { get; set; }
    }
}
