/*
 * Points to an entity by entity type and local id and carries the same record fields as the global
 * reference. It is flagged Single and implements ILocalReference instead of IData. The constructor
 * sets all three reference strings to empty, so none starts null.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Generic
{
    [Schema("Gedm")]
    [Single]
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

        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Newtonsoft maps this property to the JSON key "id", not the property name.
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
