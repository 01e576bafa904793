/*
 * Concrete Time header that points at one IsdmTime, both through an id string and through a
 * navigation property.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Time.Time.Isdm;

using Domain.Attributes;
using Indm;

[Schema("Time")]
[CreateUpdate]
[Header]
public class IsdmTimeHeader : IndmTimeHeader
{
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmTimeId { get; set; }

    public IsdmTime IsdmTime { get; set; }
}
