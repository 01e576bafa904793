/*
 * Holds a typed reference to an entity, made of its entity type and its global id, as an IData
 * record in the Gedm schema. The constructor sets both strings to empty, so neither is null on a
 * new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    public class GedmGlobalReference :IData
    {
        public GedmGlobalReference()
        {
            GedmEntityType = String.Empty;
            GedmGlobalId = String.Empty;
        }

        public string GedmEntityType { get; set; }
        /// <summary>
        /// Newtonsoft skips this property, so the global id never appears in the serialized JSON.
        /// Id below is written under the name "id".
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
