/*
 * Extends the Indm activity template with an Isdm-typed category, an Isdm-typed processor and a
 * link to the owning IsdmConfigurationHeader. Each of these pairs an object property with a string
 * id property.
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
	public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate
	{
		/// <summary>
		/// The category and processor objects match the IsdmCategoryId and IsdmProcessorId strings
		/// below, but these are plain auto-properties, so nothing in this class keeps an object and
		/// its id in step.
		/// </summary>
		[DoNotInsert]
		[DoNotRemove]
		public IsdmConfigurationActivityCategory IsdmCategory { get; set; }
		
		[DoNotInsert]
		[DoNotRemove]
		public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

		[CompareIgnore]
		[ExportIgnore(true)]
		public string IsdmCategoryId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IsdmProcessorId { get; set; }
		
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityTemplates))]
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
