/*
 * Extends the local reference shape with a status type: it names an entity by type and local id
 * and carries GedmStatusType alongside. The constructor sets all four string properties to empty,
 * so a fresh instance holds no null in any of them.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    [Single]
    public class GedmLocalStatusReference : ILocalReference
    {
        public GedmLocalStatusReference()
        {
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmGlobalId = string.Empty;
            GedmStatusType = string.Empty;
        }

        public string GedmEntityType { get; set; }
        public string GedmLocalId { get; set; }

        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        /// <summary>
        /// Serialized to JSON as a plain string, because, unlike GedmGlobalId, it has no
        /// JsonIgnore.
        /// </summary>
        public string GedmStatusType { get; set; }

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
