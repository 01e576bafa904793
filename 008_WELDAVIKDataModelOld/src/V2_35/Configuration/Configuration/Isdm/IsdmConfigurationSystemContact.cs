/*
 * Concrete system contact that ties an IndmConfigurationSystemContact to its owning
 * IsdmConfigurationSystem. It does this through a foreign-key id, which the Relationship attribute
 * pairs with IsdmConfigurationSystemContacts, and a navigation property excluded from JSON.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;

[MappingIgnore]
[Schema("Configuration")]
public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
{
    [Relationship("IsdmConfigurationSystem", "IsdmConfigurationSystemContacts")]
    [ExportIgnore]
    [CompareIgnore]
    public string? IsdmConfigurationSystemId { get; set; }

    [NavigationIgnore]
    [JsonIgnore]
    [ExportIgnore]
    [CompareIgnore]
    public IsdmConfigurationSystem? IsdmConfigurationSystem { get; set; }
}
