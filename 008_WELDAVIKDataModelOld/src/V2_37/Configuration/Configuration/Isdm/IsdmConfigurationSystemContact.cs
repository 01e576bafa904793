using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
	/// <summary>
	/// Záznam o systému a komunikačních prostředcích kontakty
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[MappingIgnore]
	public class IsdmConfigurationSystemContact : Indm.IndmConfigurationSystemContact
	{
		/// <summary>
		/// Záznam o systému a komunikačních prostředcích
		/// </summary>
		[Relationship( "IsdmConfigurationSystem", "IsdmConfigurationSystemContacts" )]
		[CompareIgnore, ExportIgnore]
		public string IsdmConfigurationSystemId { get; set; }

		/// <summary>
		/// Back-reference to the owning system. JSON skips it, so serializing a system with its
		/// contacts does not loop back into the system; IsdmConfigurationSystemId alone records
		/// ownership.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
	}
}
