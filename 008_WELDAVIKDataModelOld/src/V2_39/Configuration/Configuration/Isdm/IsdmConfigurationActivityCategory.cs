/*
 * Holds an activity category for an IsdmConfigurationHeader. It extends the Indm base type with a
 * link back to that header, kept both as a string key and as an object reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[RemovalCheck]
public class IsdmConfigurationActivityCategory : Indm.IndmConfigurationActivityCategory
{
    /// <summary>
    /// The Relationship attribute ties this key to the header's IsdmConfigurationActivityCategories
    /// collection, and nameof keeps both names checked by the compiler.
    /// </summary>
    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityCategories))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
