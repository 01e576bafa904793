/*
 * Extends the file category with the key and back-reference that attach it to one
 * IsdmConfigurationHeader, which lists it in IsdmConfigurationFileCategories.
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
	public class IsdmConfigurationFileCategory : IndmConfigurationFileCategory
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationFileCategories))]
		[CompareIgnore] [ExportIgnore(true)] public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// JsonIgnore excludes the header from the JSON, so IsdmConfigurationHeaderId alone carries
		/// the link.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
