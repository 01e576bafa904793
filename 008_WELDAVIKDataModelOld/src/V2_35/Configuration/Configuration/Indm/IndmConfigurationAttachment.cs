/*
 * Concrete attachment record for configuration data. The constructor gives every non-nullable
 * string an empty value and sets the two enums to fixed defaults, Template and External. Category
 * and owning system are each held twice: once as a reference or navigation object, and once as a
 * separate id string.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public class IndmConfigurationAttachment : GedmResource
{
    public IndmConfigurationAttachment()
    {
        IndmCreatorId = string.Empty;
        IndmFileURI = string.Empty;
        IndmNote = string.Empty;
        IndmType = IndmAttachmentType.Template;
        IndmUsageType = IndmAttachmentUsageType.External;
    }

    public GedmLocalReference? IndmCategory { get; set; }

    [CompareIgnore]
    [ExportIgnore]
    public string? IndmCategoryId { get; set; }
    
    public string IndmCreatorId { get; set; }

    public string IndmFileURI { get; set; }

    public string? IndmNote { get; set; }

    /// <summary>
    /// StringEnumConverter writes this enum by its member name, so renaming a member changes the
    /// JSON.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public IndmAttachmentType IndmType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmAttachmentUsageType IndmUsageType { get; set; }
    
    [Relationship("IndmConfigurationSystem", "IndmDocuments")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IndmConfigurationSystemId { get; set; }

    /// <summary>
    /// JsonIgnore keeps the owning system out of JSON, which avoids a
    /// system-to-documents-to-attachment loop.
    /// </summary>
    [NavigationIgnore]
    [ExportIgnore]
    [CompareIgnore]
    [JsonIgnore]
    public IndmConfigurationSystem? IndmConfigurationSystem { get; set; }
}
