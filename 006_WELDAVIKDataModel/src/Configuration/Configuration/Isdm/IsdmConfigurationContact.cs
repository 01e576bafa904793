/*
 * Contact entry in the Isdm configuration. It keeps the Indm contact's fields and adds the header
 * id that the Relationship attribute ties, via nameof, to
 * IsdmConfigurationHeader.IsdmConfigurationContacts.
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
	public class IsdmConfigurationContact : IndmConfigurationContact
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationContacts))]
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
