/*
 * Holds a Gedm reference made of an entity type and a global id, plus the IData record fields Id,
 * Version, CreatedAt, UpdatedAt and Deleted. The constructor sets both reference strings to empty,
 * not null. Id, Version and the two dates stay null until they are set.
 */
using System;
using System.Resources;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    [SchemaAttribute("Gedm")]
    public class GedmGlobalReference : IData
    {
        public GedmGlobalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
        }

        public string GedmEntityType { get; set; }

        /// <summary>
        /// Newtonsoft skips this property when writing and when reading JSON, so a deserialized
        /// instance keeps the empty string from the constructor.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        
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
