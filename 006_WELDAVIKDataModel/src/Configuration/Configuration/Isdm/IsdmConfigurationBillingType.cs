/*
 * Billing type in the Isdm configuration: every data field comes from the Indm base, and the class
 * adds only the id and the JSON-ignored object of its owning IsdmConfigurationHeader.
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
	public class IsdmConfigurationBillingType : IndmConfigurationBillingType
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationBillingTypes))]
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
