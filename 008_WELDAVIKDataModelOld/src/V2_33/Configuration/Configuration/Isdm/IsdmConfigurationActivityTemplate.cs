/*
 * Extends the activity template with links to an Isdm activity category and to an Isdm employee
 * resource acting as its processor. It also carries the key and JSON-ignored reference that tie it
 * to an IsdmConfigurationHeader.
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
	public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate
	{
		public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

		public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

		/// <summary>
		/// Key counterpart of IsdmCategory; IsdmProcessorId below pairs with IsdmProcessor in the
		/// same way.
		/// </summary>
		[CompareIgnore] [ExportIgnore(true)] public string IsdmCategoryId { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IsdmProcessorId { get; set; }

		/// <summary>
		/// The header lists templates in IsdmConfigurationActivityTemplates, and nameof keeps both
		/// names checked by the compiler.
		/// </summary>
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityTemplates))]
		[CompareIgnore] [ExportIgnore(true)] public string IsdmConfigurationHeaderId { get; set; }

		[JsonIgnore]
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
