/*
 * Concrete status-value entry linked to its parent status by a string key, which the Relationship
 * attribute ties to the parent's IsdmConfigurationStatusValues collection.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
	/// <summary>
	/// Položka číselníku stavů potvrzení objednávky
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[MappingIgnore]
	[CreateUpdate]
	public class IsdmConfigurationStatusValue : Indm.IndmConfigurationStatusValue
	{
		/// <summary>
		/// Informace o stavu
		/// </summary>
		[Relationship( "IsdmConfigurationStatus", "IsdmConfigurationStatusValues" )]
		[CompareIgnore, ExportIgnore]
		public string IsdmConfigurationStatusId { get; set; }

		/// <summary>
		/// The parent object is excluded from JSON, navigation, comparison and export, so
		/// serialized data holds only the key.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
	}
}
