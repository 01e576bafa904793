/*
 * Isdm cost type that inherits all its data from the Indm cost type. It is joined to its
 * IsdmConfigurationHeader through a string id, with the header object left out of JSON.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
	[Schema("Configuration")]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationCostType : IndmConfigurationCostType
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationCostTypes))]
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IsdmConfigurationHeaderId { get; set; }
		
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		[JsonIgnore]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
