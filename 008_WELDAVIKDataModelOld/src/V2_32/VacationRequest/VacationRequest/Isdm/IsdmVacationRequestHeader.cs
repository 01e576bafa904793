/*
 * Concrete vacation request header that holds its request by id and by navigation property. Its
 * rules mirror the request's: no parent, and IsdmVacationRequest as its only child under the same
 * key.
 */
namespace WELDAVIK.DataModel.Old.V2_32.VacationRequest.VacationRequest.Isdm;

using System.Collections.Generic;
using Domain.Attributes;
using Domain.Interfaces;
using Indm;

[Schema("VacationRequest")]
[CreateUpdate]
[Header]
public class IsdmVacationRequestHeader : IndmVacationRequestHeader,
    IExportReferenceHeader
{
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmVacationRequestId { get; set; }

    public IsdmVacationRequest IsdmVacationRequest { get; set; }

    /// <summary>
    /// The child rule also names this header type as the owning side, with false to match
    /// IsdmVacationRequest.GetParent.
    /// </summary>
    public ICollection<NavigationRule> GetChildItems() => new List<NavigationRule>
    {
        new(typeof(IsdmVacationRequest), "IsdmVacationRequestId", typeof(IsdmVacationRequestHeader), false)
    };

    /// <summary>
    /// Null marks the header as the top of the navigation chain.
    /// </summary>
    public ICollection<NavigationRule> GetParent() =>
        null;

    public bool CanExport() => true;
}
