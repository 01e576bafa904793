/*
 * Abstract contact link for a configuration system. It implements IData directly instead of
 * deriving from GedmResource, so it declares its own id, version, timestamps and deleted flag. Id,
 * Version, CreatedAt, UpdatedAt and Deleted get fixed lower-case JSON names. GedmGlobalId is kept
 * out of JSON and starts as an empty string.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    public abstract class IndmConfigurationSystemContact : IData
    {
        protected IndmConfigurationSystemContact()
        {
            GedmGlobalId = string.Empty;
        }

        /// <summary>
        /// Reference to the contact. SystemContactId below holds the matching id.
        /// </summary>
        public GedmLocalReference SystemContact { get; set; }

        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        public string SystemContactId { get; set; }

        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string, so version travels in JSON as text.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Unlike the other bookkeeping fields, Deleted is not marked CompareIgnore or
        /// NavigationIgnore; it carries only ExportIgnore(true).
        /// </summary>
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
