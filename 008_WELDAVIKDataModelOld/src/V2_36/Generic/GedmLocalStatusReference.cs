/*
 * Extends the local reference shape with a status type string, giving entity type, local id,
 * global id and status type, all set to empty by the constructor. The record fields and their
 * attribute markers are the same as in GedmLocalReference.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    [SchemaAttribute("Gedm")]
    [SingleAttribute()]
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

        /// <summary>
        /// Newtonsoft ignores this property both ways, so a deserialized instance keeps the empty
        /// string.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        public string GedmStatusType { get; set; }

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
