using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Kategorie pro přílohy
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public abstract class IndmConfigurationFileCategory : GedmResource
	{
		/// <summary>
		/// Výchozí přiřazení pro záznamy vytvořené v aplikaci
		/// </summary>
		public bool IndmDefaultAppFileCategory { get; set; }

		/// <summary>
		/// Each new category starts as not the default for records created in the app. Any rule
		/// that allows only one default category is not enforced here.
		/// </summary>
		protected IndmConfigurationFileCategory() : base()
		{
			this.IndmDefaultAppFileCategory = false;
		}
	}
}
