/*
 * Abstract employee resource holding names, login, department and account text, plus a local
 * reference to a contact whose id is kept in a separate field.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationEmployeeResource : GedmResource
{
	/// <summary>
	/// Last name and login start empty rather than null; first name, department and account
	/// information stay null.
	/// </summary>
	protected IndmConfigurationEmployeeResource()
	{
		IndmLastName = string.Empty;
		IndmLogin = string.Empty;
	}

	public string IndmAccountInformation { get; set; }

	public GedmLocalReference IndmContact { get; set; }

	public string IndmDepartment { get; set; }

	public string IndmFirstName { get; set; }

	public string IndmLastName { get; set; }

	public string IndmLogin { get; set; }
	
	/// <summary>
	/// Stored id of the contact reference, excluded from comparison and export.
	/// </summary>
	[CompareIgnore, ExportIgnore]
	public string IndmContactId { get; set; }
}
