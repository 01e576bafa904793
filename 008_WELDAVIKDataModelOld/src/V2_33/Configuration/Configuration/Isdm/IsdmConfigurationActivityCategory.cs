/*
 * Extends the activity category with the key and JSON-ignored reference that attach it to one
 * IsdmConfigurationHeader, which lists such categories in its IsdmConfigurationActivityCategories
 * collection.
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
	public class IsdmConfigurationActivityCategory : IndmConfigurationActivityCategory
	{
		/// <summary>
		/// The nameof pair ties this key to the header's collection, so renaming either property
		/// becomes a compile error.
		/// </summary>
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityCategories))]
		[CompareIgnore] [ExportIgnore(true)] public string IsdmConfigurationHeaderId { get; set; }

		[JsonIgnore]
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
