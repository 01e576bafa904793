/*
 * Abstract base for order-confirmation status entries, adding a usage enum written to JSON as its
 * name and a free-text status type, both given defaults by the protected constructor so derived
 * types start from known values.
 */
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Stav/fáze potvrzení objednávky
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public abstract class IndmConfigurationStatus : GedmResource
	{
		/// <summary>
		/// Stav/fáze objednávky - použití
		/// </summary>
		[JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
		public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }

		/// <summary>
		/// Stav/fáze potvrzení objednávky - typ
		/// </summary>
		public string IndmStatusType { get; set; }

		protected IndmConfigurationStatus() : base()
		{
			// Defaults are Project and an empty string, so an unset status type is never null.
			this.IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
			this.IndmStatusType = string.Empty;
		}
	}
}
