/*
 * Four small Gedm data types for the same schema: a global reference and localized text, which
 * implement IData, and a local reference and a local status reference, which implement
 * ILocalReference and carry Single. Each constructor sets its string fields to the empty string
 * and leaves Id, Version, the two timestamps and Deleted at their defaults. In every type
 * GedmGlobalId carries JsonIgnore, so Newtonsoft skips it both when writing and when reading JSON.
 * Id is written under the JSON name "id".
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.Generic
{
    /// <summary>
    /// Gedm Globale Referenzdatenbasisklasse.
    /// 
    /// Gedm Globales Referenzdatenobjekt, welches nur die globale ID
    /// und den Typen aufweist. 
    /// </summary>
    [Schema("Gedm")]
    public class GedmGlobalReference : IData
    {
        /// <summary>
        /// An empty entity type and global id let later code compare or concatenate without null
        /// checks. Id stays null.
        /// </summary>
        public GedmGlobalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
        }

        public string GedmEntityType { get; set; }
        /// <summary>
        /// Because of JsonIgnore, this value must be set in code after deserializing, since it
        /// never comes from the JSON.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        /// <summary>
        /// Serialized as "id" rather than "Id". It is also excluded from navigation.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Version, CreatedAt and UpdatedAt all carry the same three ignore attributes. Deleted
        /// carries only ExportIgnore.
        /// </summary>
        [ExportIgnore(true)] 
        [CompareIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }
        [ExportIgnore(true)] 
        [CompareIgnore]
        [NavigationIgnore(true)]
        public Nullable<DateTimeOffset> CreatedAt { get; set; }
        [ExportIgnore(true)] 
        [CompareIgnore]
        [NavigationIgnore(true)]
        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }

    [Schema("Gedm")]
    public class GedmLocalizedData : IData
    {
        /// <summary>
        /// Language and value start empty. Id and the bookkeeping fields stay at null or false.
        /// </summary>
        public GedmLocalizedData()
        {
            GedmLanguageId = string.Empty;
            GedmValue = string.Empty;
        }

        public string GedmLanguageId { get; set; }

        public string GedmValue { get; set; }

        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Unlike the three reference types, these bookkeeping properties have no ignore
        /// attributes.
        /// </summary>
        public byte[] Version { get; set; }
        public Nullable<DateTimeOffset> CreatedAt { get; set; }
        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
        public bool Deleted { get; set; }
    }

    [Schema("Gedm")]
    [Single]
    public class GedmLocalReference : ILocalReference
    {
        /// <summary>
        /// All three strings start empty. GedmLocalId is the one field this type adds over
        /// GedmGlobalReference.
        /// </summary>
        public GedmLocalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
            GedmLocalId = string.Empty;
        }
        public string GedmEntityType { get; set; }
        public string GedmLocalId { get; set; }
        /// <summary>
        /// Skipped by JSON like the other GedmGlobalId properties.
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
        public Nullable<DateTimeOffset> CreatedAt { get; set; }
        [ExportIgnore(true)] 
        [CompareIgnore]
        [NavigationIgnore(true)]
        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }

    [Schema("Gedm")]
    [Single]
    public class GedmLocalStatusReference : ILocalReference
    {
        /// <summary>
        /// Same defaults as GedmLocalReference, plus an empty GedmStatusType.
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

        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// This status type is the only property that sets this class apart from
        /// GedmLocalReference.
        /// </summary>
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
        public Nullable<DateTimeOffset> CreatedAt { get; set; }
        [ExportIgnore(true)] 
        [CompareIgnore]
        [NavigationIgnore(true)]
        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
    }
}
