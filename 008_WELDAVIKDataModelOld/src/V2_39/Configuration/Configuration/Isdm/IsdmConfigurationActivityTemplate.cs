/*
 * Holds an activity template for an IsdmConfigurationHeader. Besides the header link, it refers by
 * object and by key to a category row and a processor row, and the header also lists both of those
 * rows in its own collections.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[RemovalCheck]
public class IsdmConfigurationActivityTemplate : Indm.IndmConfigurationActivityTemplate
{
    /// <summary>
    /// Reference to a category row. Like IsdmProcessor, it carries DoNotInsert and DoNotRemove,
    /// which the header link does not.
    /// </summary>
    [DoNotInsert]
    [DoNotRemove]
    public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

    [DoNotInsert]
    [DoNotRemove]
    public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

    /// <summary>
    /// Key matching IsdmCategory. IsdmCategoryId and IsdmProcessorId have no Relationship
    /// attribute, unlike IsdmConfigurationHeaderId below.
    /// </summary>
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmCategoryId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmProcessorId { get; set; }

    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityTemplates))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
