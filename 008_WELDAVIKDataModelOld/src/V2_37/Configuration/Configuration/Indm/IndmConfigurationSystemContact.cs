/*
 * Abstract contact link for a system record that implements IData directly instead of deriving
 * from the resource base, so it declares its own id, version, timestamps and deletion flag under
 * lowercase JSON names.
 */
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Záznam o systému a komunikačních prostředcích kontakty
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	public abstract class IndmConfigurationSystemContact : IData
	{
		[NavigationIgnore]
		[JsonProperty( "id" )]
		public string Id { get; set; }

		/// <summary>
		/// Version, CreatedAt and UpdatedAt carry both export and compare exclusions, while Deleted
		/// below is only kept out of export.
		/// </summary>
		[ExportIgnore, CompareIgnore]
		[NavigationIgnore]
		[JsonProperty( "version" )]
		public byte[] Version { get; set; }

		[ExportIgnore, CompareIgnore]
		[NavigationIgnore]
		[JsonProperty( "createdAt" )]
		public DateTimeOffset? CreatedAt { get; set; }

		[ExportIgnore, CompareIgnore]
		[JsonProperty( "updatedAt" )]
		public DateTimeOffset? UpdatedAt { get; set; }

		[ExportIgnore]
		[JsonProperty( "deleted" )]
		public bool Deleted { get; set; }

		/// <summary>
		/// Kontakt
		/// </summary>
		public GedmLocalReference SystemContact { get; set; }

		/// <summary>
		/// Kontakt
		/// </summary>
		[CompareIgnore, ExportIgnore]
		[Reference( typeof( Isdm.IsdmConfigurationContact ) )]
		public string SystemContactId { get; set; }

		/// <summary>
		/// Kept out of JSON entirely; the constructor sets it to an empty string so it is not null
		/// on new instances.
		/// </summary>
		[JsonIgnore]
		public string GedmGlobalId { get; set; }

		protected IndmConfigurationSystemContact() : base()
		{
			this.GedmGlobalId = string.Empty;
		}
	}
}
