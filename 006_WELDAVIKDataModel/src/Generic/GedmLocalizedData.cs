using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Generic
{
    /// <summary>
    ///     Represents some data from another, localized entity
    ///     (e.g. the material description in the language of the sender
    ///     belonging to a material of a material master data object).
    /// </summary>
    [Schema("Gedm")]
    public class GedmLocalizedData : IData, IDataIdentifier
    {
        /// <summary>
        /// The language and the value start empty; GedmGlobalId stays null.
        /// </summary>
        public GedmLocalizedData()
        {
            GedmLanguageId = string.Empty;
            GedmValue = string.Empty;
        }

        /// <summary>
        ///     ISO 639-2 (T or B) code, or language reference used by the sender
        /// </summary>
        public string GedmLanguageId { get; set; }

        public string GedmValue { get; set; }
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Serialized as "id"; unlike the reference types, the bookkeeping fields below carry no
        /// ignore attributes, so they are exported and compared.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        [ExportIgnore(true)]
        public string Id { get; set; }

        public byte[] Version { get; set; }
        public DateTimeOffset? CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public bool Deleted { get; set; }
    }
}
