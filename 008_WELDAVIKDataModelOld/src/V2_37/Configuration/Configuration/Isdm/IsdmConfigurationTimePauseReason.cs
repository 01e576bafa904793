using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
	/// <summary>
	/// Důvod pozastavení měření lhůty splnění požadavku
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationTimePauseReason : Indm.IndmConfigurationTimePauseReason
	{
		/// <summary>
		/// Informace o hlavičce konfigurace IS - základní nastavení intersolution
		/// </summary>
		[Relationship( "IsdmConfigurationHeader", "IsdmConfigurationTimePauseReasons" )]
		[CompareIgnore, ExportIgnore]
		public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// Navigation to the owning header, hidden from JSON, comparison and export. Two pause
		/// reasons that differ only in which header owns them therefore compare as equal.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
