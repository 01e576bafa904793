/*
 * Holds one text value in one language, keyed by a language id, together with the shared record
 * fields.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Generic
{
    [Schema("Gedm")]
    public class GedmLocalizedData : IData
    {
        public GedmLocalizedData()
        {
            GedmLanguageId = string.Empty;
            GedmValue = string.Empty;
        }

        public string GedmLanguageId { get; set; }

        public string GedmValue { get; set; }

        /// <summary>
        /// The constructor does not set this, so unlike the language and value it starts null. It
        /// is also left out of JSON.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [JsonProperty("id"), NavigationIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// These record fields carry no export, compare or navigation attributes here, unlike the
        /// reference types.
        /// </summary>
        public byte[] Version { get; set; }

        public DateTimeOffset? CreatedAt { get; set; }

        public DateTimeOffset? UpdatedAt { get; set; }

        public bool Deleted { get; set; }
    }
}
