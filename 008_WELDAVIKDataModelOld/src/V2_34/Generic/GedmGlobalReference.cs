/*
 * Describes a pointer to another entity by its entity type, plus the shared record fields (id,
 * version bytes, timestamps and deleted flag). The constructor sets both reference strings to
 * empty, so they start non-null.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Generic
{
    [Schema("Gedm")]
    public class GedmGlobalReference : IData
    {
        public GedmGlobalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
        }

        public string GedmEntityType { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of JSON. After deserialization it holds the empty string set
        /// by the constructor.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Newtonsoft reads and writes this property under the JSON name "id", whatever the
        /// property is called.
        /// </summary>
        [JsonProperty("id"), NavigationIgnore(true)]
        public string Id { get; set; }

        [ExportIgnore(true), CompareIgnore, NavigationIgnore(true)]
        public byte[] Version { get; set; }

        [ExportIgnore(true), CompareIgnore, NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true), CompareIgnore, NavigationIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
