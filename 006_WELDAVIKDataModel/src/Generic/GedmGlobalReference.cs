/*
 * Holds an entity type and a global id, and the constructor sets both to empty strings instead of
 * null. It also carries the id, version, timestamp and deletion fields required by
 * IDataIdentifier.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Generic
{
    /// <summary>
    ///     Represents a reference to a global entity
    ///     (e.g. the global purchase order concerned by a goods receipt)
    /// </summary>
    [Schema("Gedm")]
    public class GedmGlobalReference : IDataIdentifier
    {
        public GedmGlobalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
        }

        public string GedmEntityType { get; set; }

        public string GedmGlobalId { get; set; }

        /// <summary>
        /// JsonProperty makes this serialize under the lowercase name "id".
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        [ExportIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Version, CreatedAt and UpdatedAt carry CompareIgnore, but Deleted does not.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
