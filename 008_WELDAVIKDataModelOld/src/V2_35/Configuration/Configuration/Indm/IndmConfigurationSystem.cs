/*
 * Abstract system resource that owns a collection of attachments. Its location is held both as a
 * reference and as an id, and its required serial number starts as an empty string.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
[IsFiltered]
public abstract class IndmConfigurationSystem : GedmResource
{
    protected IndmConfigurationSystem() => IndmSerialNumber = string.Empty;

    /// <summary>
    /// The empty collection expression means a new instance can take documents without a null
    /// check.
    /// </summary>
    public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = [];

    public string? IndmGeoCode { get; set; }

    public GedmLocalReference? IndmLocation { get; set; }
    
    public string IndmSerialNumber { get; set; }
    
    public string? IndmNote { get; set; }

    [ExportIgnore]
    [CompareIgnore]
    public string? IndmLocationId { get; set; }
}
