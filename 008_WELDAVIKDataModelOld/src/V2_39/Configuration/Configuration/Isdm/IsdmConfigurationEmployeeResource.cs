/*
 * Holds an employee resource for an IsdmConfigurationHeader.
 * IsdmConfigurationActivityTemplate.IsdmProcessor points at rows of this type, and the header
 * lists them in IsdmConfigurationEmployeeResources.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[RemovalCheck]
public class IsdmConfigurationEmployeeResource : Indm.IndmConfigurationEmployeeResource
{
    [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationEmployeeResources))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmConfigurationHeaderId { get; set; }

    /// <summary>
    /// JsonIgnore stops serialization from following this reference back into the header.
    /// </summary>
    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
}
