/*
 * Abstract employee record whose non-nullable last name and login start as empty strings; all
 * other fields are optional. The contact link is held twice, as a reference object and as a
 * separate id string.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationEmployeeResource : GedmResource
{
    protected IndmConfigurationEmployeeResource()
    {
        IndmLastName = string.Empty;
        IndmLogin = string.Empty;
    }

    public string? IndmAccountInformation { get; set; }

    public GedmLocalReference? IndmContact { get; set; }

    public string? IndmDepartment { get; set; }

    public string? IndmFirstName { get; set; }

    public string IndmLastName { get; set; }

    public string IndmLogin { get; set; }

    /// <summary>
    /// Id counterpart of IndmContact; nothing in this class keeps the two in step.
    /// </summary>
    [CompareIgnore]
    [ExportIgnore]
    public string? IndmContactId { get; set; }
}
