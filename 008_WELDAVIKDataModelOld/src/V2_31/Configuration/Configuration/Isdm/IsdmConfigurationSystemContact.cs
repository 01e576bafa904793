/*
 * Concrete system-contact link that adds a foreign key to its IsdmConfigurationSystem, the inverse
 * of IsdmConfigurationSystemContacts, plus a JSON-ignored navigation. Like its base, it carries no
 * CreateUpdate attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
{
    [Relationship(relatesTo: nameof(IsdmConfigurationSystem), property: nameof(IsdmConfigurationSystem.IsdmConfigurationSystemContacts))]
    [CompareIgnore, ExportIgnore]
    public string IsdmConfigurationSystemId { get; set; }

    [CompareIgnore, NavigationIgnore, ExportIgnore]
    [JsonIgnore]
    public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
}
