/*
 * Concrete activity header that points at one IsdmActivity through IsdmActivityId. It has no
 * parent rule, lists the activity as its only child, and its CanExport returns true with no
 * condition.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Isdm;

using System.Collections.Generic;
using Domain.Attributes;
using Domain.Interfaces;
using Indm;

[Schema("Activity")]
[CreateUpdate]
[Header]
public class IsdmActivityHeader : IndmActivityHeader,
    IExportReferenceHeader
{
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmActivityId { get; set; }

    /// <summary>
    /// Builds a new list on each call. It names this header type as the owning side and uses false,
    /// matching IsdmActivity.GetParent.
    /// </summary>
    public ICollection<NavigationRule> GetChildItems() => new List<NavigationRule>
    {
        new(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityHeader), false)
    };

    public ICollection<NavigationRule> GetParent() =>
        null;

    public bool CanExport() => true;

    public IsdmActivity IsdmActivity { get; set; }
}
