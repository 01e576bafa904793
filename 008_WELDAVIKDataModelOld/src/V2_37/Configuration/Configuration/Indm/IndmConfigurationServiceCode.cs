/*
 * Abstract base for service code entries: it adds one enum code to the shared resource fields,
 * written to JSON as its name through the string enum converter, and derived types inherit its
 * default.
 */
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Konfigurace servisních kódů
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public abstract class IndmConfigurationServiceCode : GedmResource
	{
		/// <summary>
		/// Servisní kód
		/// </summary>
		[JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
		public IndmServiceCodeType IndmServiceCodeType { get; set; }

		protected IndmConfigurationServiceCode() : base()
		{
			// New instances start as ConditionCode until a setter or the deserializer replaces it.
			this.IndmServiceCodeType = IndmServiceCodeType.ConditionCode;
		}
	}
}
