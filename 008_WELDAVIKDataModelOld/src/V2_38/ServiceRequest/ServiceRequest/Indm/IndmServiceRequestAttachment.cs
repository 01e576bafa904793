/*
 * Abstract attachment resource for service requests, carrying creator id, file URI, note,
 * attachment type and usage type.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;

[Schema(nameof(ServiceRequest))]
[CreateUpdate]
public abstract class IndmServiceRequestAttachment : GedmResource
{
    /// <summary>
    /// New instances default to the Template type and External usage with all three strings empty;
    /// both enums go through StringEnumConverter, so JSON holds their names.
    /// </summary>
    protected IndmServiceRequestAttachment()
    {
        IndmCreatorId = string.Empty;
        IndmFileURI = string.Empty;
        IndmNote = string.Empty;
        IndmType = IndmAttachmentType.Template;
        IndmUsageType = IndmAttachmentUsageType.External;
    }

    public string IndmCreatorId { get; set; }

    public string IndmFileURI { get; set; }

    public string IndmNote { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmAttachmentType IndmType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public IndmAttachmentUsageType IndmUsageType { get; set; }
}
