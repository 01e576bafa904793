using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Konfigurace zboží
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	[IsFiltered]
	public abstract class IndmConfigurationMaterial : GedmResource
	{
		/// <summary>
		/// Příznak, zda se při držení a výdeji materiálu zadává pouze jeho šarže nebo i jeho sériové číslo
		/// </summary>
		public bool IndmIsSerialNoRequired { get; set; }

		/// <summary>
		/// MJ
		/// </summary>
		[CompareIgnore, ExportIgnore]
		[Reference( typeof( Isdm.IsdmConfigurationQuantityUnit ) )]
		public string IndmQuantityUnitId { get; set; }

		/// <summary>
		/// MJ
		/// </summary>
		public GedmLocalReference IndmQuantityUnit { get; set; }

		/// <summary>
		/// Serial numbers are off by default, so new materials track batch only. Unlike the sibling
		/// constructors, this one does not chain to base() explicitly.
		/// </summary>
		protected IndmConfigurationMaterial()
		{
			this.IndmIsSerialNoRequired = false;
		}
	}
}
