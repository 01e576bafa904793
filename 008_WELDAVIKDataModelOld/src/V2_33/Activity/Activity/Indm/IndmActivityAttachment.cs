/*
 * Abstract activity attachment built on GedmResource, holding a creator id, a file URI, a note and
 * two enum kinds that JSON writes by name.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Indm;

using Domain.Attributes;
using Enums.Confirmation;
using Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[Schema("Activity")]
[CreateUpdate]
public abstract class IndmActivityAttachment : GedmResource
{
    /// <summary>
    /// Each string starts empty rather than null, and the kinds start as Template and External. A
    /// new attachment therefore has no null field declared at this level.
    /// </summary>
    protected IndmActivityAttachment()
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
