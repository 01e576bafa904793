using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
	/// <summary>
	/// Záznam o systému a komunikačních prostředcích
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationSystem : Indm.IndmConfigurationSystem
	{
		/// <summary>
		/// Informace o hlavičce konfigurace IS - základní nastavení intersolution
		/// </summary>
		[Relationship( "IsdmConfigurationHeader", "IsdmConfigurationSystems" )]
		[CompareIgnore, ExportIgnore]
		public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// Back-reference to the header, kept out of JSON, comparison and export. The contacts
		/// collection below is still serialized, so a system is exported together with its contacts
		/// but without its header.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

		/// <summary>
		/// Záznam o systému a komunikačních prostředcích kontakty
		/// </summary>
		public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = new List<IsdmConfigurationSystemContact>();
	}
}
