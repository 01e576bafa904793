/*
 * Extends the local reference shape with a status type, so one link names an entity type, a local
 * id and a status type together. Like the plain local reference, it is flagged Single and
 * implements ILocalReference. The constructor sets all four strings to empty. Id and Version stay
 * null until assigned.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Generic
{
    [Schema("Gedm")]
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

        /// <summary>
        /// Excluded from JSON, so a JSON round trip leaves this at the constructor's empty string.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        public string GedmStatusType { get; set; }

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
