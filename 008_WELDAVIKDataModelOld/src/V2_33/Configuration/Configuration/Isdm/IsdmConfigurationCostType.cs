/*
 * Extends the cost type with the key and back-reference that attach it to one
 * IsdmConfigurationHeader, which holds cost types in IsdmConfigurationCostTypes.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm
{
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;
	using Newtonsoft.Json;

	[Schema("Configuration")]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationCostType : IndmConfigurationCostType
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationCostTypes))]
		[CompareIgnore] [ExportIgnore(true)] public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// JsonIgnore leaves the header out of serialized output, so the link travels only as
		/// IsdmConfigurationHeaderId.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
