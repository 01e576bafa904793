using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Kontakt
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	[IsFiltered]
	public abstract class IndmConfigurationContact : GedmResource
	{
		/// <summary>
		/// Adresa-město
		/// </summary>
		public string IndmCity { get; set; }

		/// <summary>
		/// Jméno společnosti
		/// </summary>
		public string IndmCompanyName { get; set; }

		/// <summary>
		/// Adresa-stát
		/// </summary>
		public string IndmCountry { get; set; }

		/// <summary>
		/// Has no default, so it stays null until it is set. This also applies to IndmMobile and
		/// IndmPhone.
		/// </summary>
		public string IndmEMail { get; set; }

		/// <summary>
		/// Jméno
		/// </summary>
		public string IndmFirstName { get; set; }

		/// <summary>
		/// The full name is stored as a value of its own. Nothing shown derives it from
		/// IndmFirstName and IndmLastName, so callers must keep them consistent.
		/// </summary>
		public string IndmFullName { get; set; }

		/// <summary>
		/// Zeměpisný kód
		/// </summary>
		public string IndmGeoCode { get; set; }

		/// <summary>
		/// Příjmení
		/// </summary>
		public string IndmLastName { get; set; }

		public string IndmMobile { get; set; }

		public string IndmPhone { get; set; }

		/// <summary>
		/// PSČ
		/// </summary>
		public string IndmPostCode { get; set; }

		/// <summary>
		/// Adresa-ulice
		/// </summary>
		public string IndmStreet { get; set; }

		/// <summary>
		/// Uživatelské jméno uživatele Identity Serveru (on-premise verze)
		/// </summary>
		public string IndmLogin { get; set; }

		/// <summary>
		/// Only IndmFullName and IndmLastName start as empty strings. Every other address and name
		/// field begins as null, so readers must handle both null and empty.
		/// </summary>
		protected IndmConfigurationContact() : base()
		{
			this.IndmFullName = string.Empty;
			this.IndmLastName = string.Empty;
		}
	}
}
