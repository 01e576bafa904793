using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
	/// <summary>
	/// Stav/fáze potvrzení objednávky
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationStatus : Indm.IndmConfigurationStatus
	{
		/// <summary>
		/// Informace o hlavičce konfigurace IS - základní nastavení intersolution
		/// </summary>
		[Relationship( "IsdmConfigurationHeader", "IsdmConfigurationStatuses" )]
		[CompareIgnore, ExportIgnore]
		public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// Navigation back to the owning header. It is left out of JSON, comparison and export, so
		/// only IsdmConfigurationHeaderId carries the link when data is serialized or exported.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

		/// <summary>
		/// Stav/fáze potvrzení objednávky hodnoty
		/// </summary>
		public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } = new List<IsdmConfigurationStatusValue>();
	}
}
