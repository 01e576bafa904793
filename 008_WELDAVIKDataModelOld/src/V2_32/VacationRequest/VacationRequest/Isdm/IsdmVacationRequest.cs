/*
 * Concrete vacation request that links an employee and a vacation type, each by object and by id.
 * It also declares where it sits in navigation: it has no child rules and a single parent rule
 * that points to IsdmVacationRequestHeader through the IsdmVacationRequestId key.
 */
namespace WELDAVIK.DataModel.Old.V2_32.VacationRequest.VacationRequest.Isdm;

using System.Collections.Generic;
using Configuration.Configuration.Isdm;
using Domain.Attributes;
using Domain.Interfaces;
using Indm;

[Schema("VacationRequest")]
[CreateUpdate]
[Employee("IsdmEmployee")]
public class IsdmVacationRequest : IndmVacationRequest,
    IExportReference,
    INavigationRules
{
    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationVacationType IsdmVacationType { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmEmployeeId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmVacationTypeId { get; set; }

    /// <summary>
    /// Returns null rather than an empty collection, so callers must check for null.
    /// </summary>
    public ICollection<NavigationRule> GetChildItems() =>
        null;

    /// <summary>
    /// Builds a new one-element list on each call. The false flag matches the one the header's
    /// child rule uses.
    /// </summary>
    public ICollection<NavigationRule> GetParent() =>
    [
        new(typeof(IsdmVacationRequestHeader), "IsdmVacationRequestId", false)
    ];
}
