/*
 * Abstract service-request item resource carrying a note and a volume.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;

[Schema(nameof(ServiceRequest))]
[CreateUpdate]
public abstract class IndmServiceRequestItem : GedmResource
{
    /// <summary>
    /// Volume is zeroed explicitly, while IndmNote has no default and stays null.
    /// </summary>
    protected IndmServiceRequestItem()
    {
        IndmVolume = 0;
    }

    public string IndmNote { get; set; }

    public double IndmVolume { get; set; }
}
