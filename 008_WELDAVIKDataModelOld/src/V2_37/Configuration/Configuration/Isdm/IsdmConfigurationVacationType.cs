/*
 * Concrete vacation type bound to one configuration header through IsdmConfigurationHeaderId, with
 * the Relationship attribute naming the header's IsdmConfigurationVacationTypes collection as the
 * other side.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
	/// <summary>
	/// Druh dovolené
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationVacationType : Indm.IndmConfigurationVacationType
	{
		/// <summary>
		/// Informace o hlavičce konfigurace IS - základní nastavení intersolution
		/// </summary>
		[Relationship( "IsdmConfigurationHeader", "IsdmConfigurationVacationTypes" )]
		[CompareIgnore, ExportIgnore]
		public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// The header object is excluded from JSON, navigation, comparison and export, so
		/// serialized data carries only the key.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
