using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Zdroje útvar
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public abstract class IndmConfigurationEmployeeResource : GedmResource
	{
		/// <summary>
		/// Informace o účtu
		/// </summary>
		public string IndmAccountInformation { get; set; }

		/// <summary>
		/// Informace o propojeném kontaktu nebo osobě
		/// </summary>
		[ExportIgnore]
		[CompareIgnore]
		[Reference( typeof( Isdm.IsdmConfigurationContact ) )]
		public string IndmContactId { get; set; }

		/// <summary>
		/// Informace o propojeném kontaktu nebo osobě
		/// </summary>
		public GedmLocalReference IndmContact { get; set; }

		/// <summary>
		/// Útvar
		/// </summary>
		public string IndmDepartment { get; set; }

		/// <summary>
		/// Jméno (přihlašovací identifikátor v IS).
		/// </summary>
		public string IndmFirstName { get; set; }

		/// <summary>
		/// Příjmení (přihlašovací identifikátor v IS).
		/// </summary>
		public string IndmLastName { get; set; }

		/// <summary>
		/// Uživatelské jméno uživatele Identity Serveru (on-premise verze)
		/// </summary>
		public string IndmLogin { get; set; }

		/// <summary>
		/// Only the last name and login start empty. IndmFirstName, IndmDepartment,
		/// IndmAccountInformation and IndmContactId stay null until they are set.
		/// </summary>
		protected IndmConfigurationEmployeeResource() : base()
		{
			this.IndmLastName = string.Empty;
			this.IndmLogin = string.Empty;
		}
	}
}
