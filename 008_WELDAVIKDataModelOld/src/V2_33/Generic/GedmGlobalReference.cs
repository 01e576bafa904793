/*
 * Holds a reference to an entity by its entity type, together with the id, version, timestamp and
 * deleted fields shared by the model's IData records. The constructor sets both Gedm strings to
 * empty rather than null. Id, Version and both timestamps stay null until they are assigned.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")]public class GedmGlobalReference : WELDAVIK.DataModel.Domain.Interfaces.IData
    {
      public GedmGlobalReference()
      {
        GedmEntityType = string.Empty;
        GedmGlobalId = string.Empty;
      }
    public string GedmEntityType { get; set; }
    /// <summary>
    /// Newtonsoft neither writes nor reads this property, so in JSON the record is identified only
    /// by Id under the key "id".
    /// </summary>
    [JsonIgnore()]public string GedmGlobalId { get; set; }
    [NavigationIgnore(ignore: true)][JsonProperty(propertyName: "id")]public string Id { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public byte[] Version { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> CreatedAt { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    [ExportIgnore(ignore: true)]public bool Deleted { get; set; }
    }
}
