/*
 * Isdm activity category: the Indm base class plus a link to the IsdmConfigurationHeader whose
 * IsdmConfigurationActivityCategories collection holds it.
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
	public class IsdmConfigurationActivityCategory : IndmConfigurationActivityCategory
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityCategories))]
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IsdmConfigurationHeaderId { get; set; }
		
		/// <summary>
		/// JsonIgnore stops Json.NET from serializing the header object, so JSON carries the link
		/// only through IsdmConfigurationHeaderId.
		/// </summary>
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		[JsonIgnore]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
