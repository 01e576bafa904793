/*
 * Abstract contact record that holds name, address and communication fields as free text. Only
 * IndmFullName and IndmLastName are non-nullable, and the protected constructor sets both to empty
 * strings. Every other field defaults to null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
[IsFiltered]
public abstract class IndmConfigurationContact : GedmResource
{
    protected IndmConfigurationContact()
    {
        IndmFullName = string.Empty;
        IndmLastName = string.Empty;
    }

    public string? IndmCity { get; set; }

    public string? IndmCompanyName { get; set; }

    public string? IndmCountry { get; set; }

    public string? IndmEMail { get; set; }

    public string? IndmFirstName { get; set; }

    /// <summary>
    /// Stored separately from the first and last name; nothing here builds it from them.
    /// </summary>
    public string IndmFullName { get; set; }

    public string? IndmGeoCode { get; set; }

    public string IndmLastName { get; set; }

    public string? IndmMobile { get; set; }

    public string? IndmPhone { get; set; }

    public string? IndmPostCode { get; set; }

    public string? IndmStreet { get; set; }

    public string? IndmLogin { get; set; }
}
