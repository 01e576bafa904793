/*
 * Extends the material with the key and JSON-ignored reference tying it to an
 * IsdmConfigurationHeader, and with its own list of material allocations.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm
{
	using System.Collections.Generic;
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;
	using Newtonsoft.Json;

	[Schema("Configuration")]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationMaterial : IndmConfigurationMaterial
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationMaterials))]
		[CompareIgnore] [ExportIgnore(true)] public string IsdmConfigurationHeaderId { get; set; }

		[JsonIgnore]
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

		/// <summary>
		/// Starts as an empty List rather than null; unlike the header's collections, this one is
		/// not virtual.
		/// </summary>
		public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();
	}
}
