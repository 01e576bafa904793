using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Záznam o systému a komunikačních prostředcích
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	[IsFiltered]
	public abstract class IndmConfigurationSystem : GedmResource
	{
		/// <summary>
		/// Záznam o systému a komunikačních prostředcích dokumenty
		/// </summary>
		public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();

		/// <summary>
		/// Zeměpisný kód
		/// </summary>
		public string IndmGeoCode { get; set; }

		/// <summary>
		/// Položka číselníku kontaktů
		/// </summary>
		public GedmLocalReference IndmLocation { get; set; }

		/// <summary>
		/// Sériové číslo
		/// </summary>
		public string IndmSerialNumber { get; set; }

		/// <summary>
		/// Poznámka.
		/// </summary>
		public string IndmNote { get; set; }

		/// <summary>
		/// Informace o umístění
		/// </summary>
		[ExportIgnore]
		[CompareIgnore]
		[Reference( typeof( Isdm.IsdmConfigurationContact ) )]
		public string IndmLocationId { get; set; }

		/// <summary>
		/// Only the serial number gets an empty default. IndmGeoCode, IndmNote and the location
		/// reference begin as null, while IndmDocuments starts as an empty list.
		/// </summary>
		protected IndmConfigurationSystem() : base()
		{
			this.IndmSerialNumber = string.Empty;
		}
	}
}
