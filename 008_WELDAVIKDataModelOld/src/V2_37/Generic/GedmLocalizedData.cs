/*
 * Holds one text value paired with a language id, as an IData record in the Gedm schema. The
 * constructor sets both of them to empty strings.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Generic
{
    [Schema(GedmSchemaName.Gedm)]
    public class GedmLocalizedData : IData
    {
        public GedmLocalizedData()
        {
            GedmLanguageId = string.Empty;
            GedmValue = string.Empty;
        }

        public string GedmLanguageId { get; set; }
        public string GedmValue { get; set; }

        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [NavigationIgnore]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        /// <summary>
        /// Unlike the reference types, these record fields carry no CompareIgnore, ExportIgnore or
        /// NavigationIgnore markers.
        /// </summary>
        public byte[] Version { get; set; }
        public DateTimeOffset? CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public bool Deleted { get; set; }
    }
}
