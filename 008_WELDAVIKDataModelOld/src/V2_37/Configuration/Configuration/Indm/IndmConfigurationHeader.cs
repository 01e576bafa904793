using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Informace o hlavičce konfigurace IS - základní nastavení intersolution
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public abstract class IndmConfigurationHeader : GedmProcess
	{
	}
}
