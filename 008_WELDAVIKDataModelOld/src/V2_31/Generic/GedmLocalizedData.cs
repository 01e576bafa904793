/*
 * Holds one text value tagged with a language id, alongside the id, version, timestamp and deleted
 * fields shared by the Gedm data types.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    [Schema("Gedm")]
    public class GedmLocalizedData : IData
    {
        /// <summary>
        /// Language id and value start as empty strings; GedmGlobalId and Id stay null.
        /// </summary>
        public GedmLocalizedData()
        {
            GedmLanguageId = string.Empty;
            GedmValue      = string.Empty;
        }

        #region Gedm Generic Properties
        public string GedmLanguageId { get; set; }
        public string GedmValue { get; set; }
        /// <summary>
        /// Newtonsoft.Json skips this on both serialization and deserialization.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        #endregion


        #region Dotnet Generic Properties
        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }
        public byte[] Version { get; set; }
        public DateTimeOffset? CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public bool Deleted { get; set; }
        #endregion
    }
}
