/*
 * Holds a Gedm reference that adds a local id to the entity type and global id, with the same
 * record fields as GedmGlobalReference. All three reference strings start empty, not null. It is
 * declared as an ILocalReference and tagged with SingleAttribute as well as the Gedm schema.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    [SchemaAttribute("Gedm")]
    [SingleAttribute()]
    public class GedmLocalReference : ILocalReference
    {
        public GedmLocalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
            GedmLocalId = string.Empty;
        }

        public string GedmEntityType { get; set; }

        public string GedmLocalId { get; set; }

        /// <summary>
        /// JSON never carries this value in either direction, so after deserialization it keeps the
        /// constructor's empty string.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Read from and written to JSON under the lower-case name "id".
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }      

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
