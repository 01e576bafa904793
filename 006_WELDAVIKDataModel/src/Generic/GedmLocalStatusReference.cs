using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Generic
{
    /// <summary>
    ///     Represents a local reference to the entity,
    ///     used if status changes happen in a document line item
    ///     (e.g. purchase order item status changes due to goods receipt).
    /// </summary>
    [Schema("Gedm")]
    [Single]
    public class GedmLocalStatusReference : ILocalReference, IDataIdentifier
    {
        /// <summary>
        /// All four strings start empty; the status type names the kind of status change carried.
        /// </summary>
        public GedmLocalStatusReference()
        {
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmGlobalId = string.Empty;
            GedmStatusType = string.Empty;
        }

        public string GedmEntityType { get; set; }
        public string GedmLocalId { get; set; }
        public string GedmGlobalId { get; set; }
        public string GedmStatusType { get; set; }

        /// <summary>
        /// Serialized as "id" and kept out of export and navigation.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        [ExportIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Row metadata is excluded from export and comparison.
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
        /// <summary>
        /// Deleted is kept out of export but still compared.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
