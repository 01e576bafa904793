/*
 * Concrete status value belonging to one IsdmConfigurationStatus through
 * IsdmConfigurationStatusId, the inverse of that status's IsdmConfigurationStatusValues list.
 * Unlike its sibling types, it carries neither AllowPartial nor RemovalCheck.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[CreateUpdate]
public class IsdmConfigurationStatusValue : IndmConfigurationStatusValue
{
    [Relationship(relatesTo: nameof(IsdmConfigurationStatus), property: nameof(IsdmConfigurationStatus.IsdmConfigurationStatusValues))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationStatusId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
}
