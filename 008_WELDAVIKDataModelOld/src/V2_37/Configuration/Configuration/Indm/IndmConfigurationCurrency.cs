using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Měna
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public abstract class IndmConfigurationCurrency : GedmResource
	{
		/// <summary>
		/// Základní měna.
		/// </summary>
		public bool? IndmIsDefaultCurrency { get; set; }
	}
}
