/*
 * References one entity by type and local id and carries the same id, version, timestamp and
 * deleted fields as GedmGlobalReference. It is marked with Single and declares ILocalReference and
 * IDataIdentifier, which the global reference does not.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")][Single]public class GedmLocalReference : WELDAVIK.DataModel.Domain.Interfaces.IDataIdentifier, WELDAVIK.DataModel.Domain.Interfaces.ILocalReference, WELDAVIK.DataModel.Domain.Interfaces.IData
    {
      /// <summary>
      /// The three Gedm strings start empty, not null. Id, Version and the timestamps start null,
      /// and Deleted starts false.
      /// </summary>
      public GedmLocalReference()
      {
        GedmEntityType = string.Empty;
        GedmLocalId = string.Empty;
        GedmGlobalId = string.Empty;
      }
    public string GedmEntityType { get; set; }
    public string GedmLocalId { get; set; }
    /// <summary>
    /// Excluded from Newtonsoft JSON, so a serialized local reference carries its entity type and
    /// local id but no global id.
    /// </summary>
    [JsonIgnore()]public string GedmGlobalId { get; set; }
    [NavigationIgnore(ignore: true)][JsonProperty(propertyName: "id")]public string Id { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public byte[] Version { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> CreatedAt { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    [ExportIgnore(ignore: true)]public bool Deleted { get; set; }
    }
}
