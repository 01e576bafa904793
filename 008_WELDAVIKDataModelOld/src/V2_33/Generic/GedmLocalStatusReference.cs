/*
 * Has the same shape as GedmLocalReference, with one extra status-type string. It carries the same
 * attributes and interfaces, so code that handles local references can also take this type through
 * ILocalReference.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")][Single]public class GedmLocalStatusReference : WELDAVIK.DataModel.Domain.Interfaces.IDataIdentifier, WELDAVIK.DataModel.Domain.Interfaces.ILocalReference, WELDAVIK.DataModel.Domain.Interfaces.IData
    {
      /// <summary>
      /// All four Gedm strings start empty. Id and the bookkeeping fields are left at null or
      /// false.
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
    [JsonIgnore()]public string GedmGlobalId { get; set; }
    /// <summary>
    /// Starts empty, never null, on a newly built instance.
    /// </summary>
    public string GedmStatusType { get; set; }
    [NavigationIgnore(ignore: true)][JsonProperty(propertyName: "id")]public string Id { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public byte[] Version { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> CreatedAt { get; set; }
    [ExportIgnore(ignore: true)][CompareIgnore][NavigationIgnore(ignore: true)]public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    [ExportIgnore(ignore: true)]public bool Deleted { get; set; }
    }
}
