/*
 * Holds one value for one language id. Unlike the reference classes, its Version, timestamps and
 * Deleted carry no ExportIgnore, CompareIgnore or NavigationIgnore attributes.
 */
using System;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.Generic
{
    [Schema("Gedm")]public class GedmLocalizedData : WELDAVIK.DataModel.Domain.Interfaces.IData
    {
    public GedmLocalizedData()
    {
        GedmLanguageId = string.Empty;
        GedmValue = string.Empty;
    }
    public string GedmLanguageId { get; set; }
    public string GedmValue { get; set; }
    /// <summary>
    /// Not set by the constructor, so it starts null, while the two strings above start empty.
    /// </summary>
    [JsonIgnore()]public string GedmGlobalId { get; set; }
    [NavigationIgnore(ignore: true)][JsonProperty(propertyName: "id")]public string Id { get; set; }
    public byte[] Version { get; set; }
    public System.Nullable<System.DateTimeOffset> CreatedAt { get; set; }
    public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    public bool Deleted { get; set; }
    }
}
