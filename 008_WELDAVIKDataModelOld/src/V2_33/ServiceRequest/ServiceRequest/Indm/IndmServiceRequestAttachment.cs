/*
 * Serves as the abstract attachment layer over GedmResource. It adds the creator, file URI, note,
 * and attachment and usage types. Both enums are written to JSON by member name.
 */
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")][CreateUpdate]public abstract class IndmServiceRequestAttachment : WELDAVIK.DataModel.Old.V2_33.Generic.GedmResource
    {
        /// <summary>
        /// The enums start at Template and External, not at their zero values. The three strings
        /// start empty.
        /// </summary>
        protected IndmServiceRequestAttachment ()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentType.Template;
            IndmUsageType = WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentUsageType.External;
        }
    public string IndmCreatorId { get; set; }
    public string IndmFileURI { get; set; }
    public string IndmNote { get; set; }
    /// <summary>
    /// StringEnumConverter writes and reads the enum by its name, not its number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]public WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentType IndmType { get; set; }
    [JsonConverter(typeof(StringEnumConverter))]public WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation.IndmAttachmentUsageType IndmUsageType { get; set; }
    }
}
