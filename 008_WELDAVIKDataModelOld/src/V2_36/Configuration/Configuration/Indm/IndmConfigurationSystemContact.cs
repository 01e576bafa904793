/*
 * Abstract link from a system to a contact. It implements IData directly instead of deriving from
 * GedmResource, so it declares its own id, version, timestamps and deleted flag. Those five are
 * written to JSON under the lower-case names set by JsonProperty, while GedmGlobalId is kept out
 * of JSON.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    public abstract class IndmConfigurationSystemContact : IData
    {
        protected IndmConfigurationSystemContact()
        {
            // Starts as empty text rather than null. Because of JsonIgnore, this value is not
            // written to serialized output.
            GedmGlobalId = string.Empty;
        }

        public GedmLocalReference SystemContact { get; set; }

        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string SystemContactId { get; set; }

        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("version")]
        public byte[] Version { get; set; }
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }
        [ExportIgnore]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }
        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
