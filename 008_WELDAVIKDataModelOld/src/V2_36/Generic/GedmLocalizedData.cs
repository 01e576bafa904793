/*
 * Holds one text value for one language id, with the IData record fields, and both strings start
 * empty. Unlike the Gedm reference classes, Version, CreatedAt, UpdatedAt and Deleted carry no
 * export, compare or navigation markers here.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;


namespace WELDAVIK.DataModel.Old.V2_36.Generic
{
    [SchemaAttribute("Gedm")]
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
        /// No constructor sets this, so it stays null unless code assigns it, and JsonIgnore keeps
        /// it out of JSON.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }
        
        public byte[] Version { get; set; }

        public DateTimeOffset? CreatedAt { get; set; }

        public DateTimeOffset? UpdatedAt { get; set; }

        public bool Deleted { get; set; }
    }
}
