/*
 * Gedm-schema record holding one localized value, keyed by a language id, with a global id and the
 * common data fields.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Generic;

[Schema("Gedm")]
public class GedmLocalizedData : IData, IDataIdentifier
{
    /// <summary>
    /// Only the language id and value are set to empty; GedmGlobalId stays null.
    /// </summary>
    public GedmLocalizedData()
    {
        GedmLanguageId = string.Empty;
        GedmValue = string.Empty;
    }

    public string GedmLanguageId { get; set; }

    public string GedmValue { get; set; }
    public string GedmGlobalId { get; set; }

    [NavigationIgnore(true)]
    [JsonProperty("id")]
    [ExportIgnore(true)]
    public string Id { get; set; }

    /// <summary>
    /// Unlike the other Gedm types, Version, CreatedAt, UpdatedAt and Deleted here carry no ignore
    /// attributes.
    /// </summary>
    public byte[] Version { get; set; }

    public DateTimeOffset? CreatedAt { get; set; }

    public DateTimeOffset? UpdatedAt { get; set; }

    public bool Deleted { get; set; }
}
