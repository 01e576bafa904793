/*
 * Works like the global reference but adds a local id, and the class carries the Single attribute.
 * The constructor sets the entity type, global id and local id to empty strings, so none of them
 * starts as null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Generic
{
    /// <summary>
    ///     <para>Represents a local reference to the entity,</para>
    ///     <para>represents a reference to a document line item</para>,
    ///     <para>(e.g. the purchase order linked to a goods receipt)</para>
    /// </summary>
    [Schema("Gedm")]
    [Single]
    public class GedmLocalReference : ILocalReference, IDataIdentifier
    {
        public GedmLocalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
            GedmLocalId = string.Empty;
        }

        public string GedmEntityType { get; set; }
        public string GedmLocalId { get; set; }
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Serialized as "id", and it is left out of export and navigation.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        [ExportIgnore(true)]
        public string Id { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// CreatedAt is also left out of navigation, but UpdatedAt is not.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted is excluded only from export, and unlike the timestamps it carries no
        /// CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
