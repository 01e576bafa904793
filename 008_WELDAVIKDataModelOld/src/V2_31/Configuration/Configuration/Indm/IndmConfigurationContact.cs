/*
 * Abstract contact resource holding names, company, address and reachability details as plain
 * strings, marked IsFiltered as well as create-update.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate, IsFiltered]
public abstract class IndmConfigurationContact : GedmResource
{
	/// <summary>
	/// Only the full and last names start as empty strings; every other contact field stays null
	/// until it is set.
	/// </summary>
	protected IndmConfigurationContact()
	{
		IndmFullName = string.Empty;
		IndmLastName = string.Empty;
	}

	public string IndmCity { get; set; }

	public string IndmCompanyName { get; set; }

	public string IndmCountry { get; set; }

	public string IndmEMail { get; set; }

	public string IndmFirstName { get; set; }

	public string IndmFullName { get; set; }

	public string IndmGeoCode { get; set; }

	public string IndmLastName { get; set; }

	public string IndmMobile { get; set; }

	public string IndmPhone { get; set; }

	public string IndmPostCode { get; set; }

	public string IndmStreet { get; set; }
	
	public string IndmLogin { get; set; }
}
