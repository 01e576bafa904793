/*
 * Abstract request item holding a note and a volume; the volume starts at 0, and the note starts
 * as null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestItem : GedmResource
    {
        protected IndmServiceRequestItem()
        {
            IndmVolume = default;
        }

        public string IndmNote { get; set; }
        public double IndmVolume { get; set; }
    }
}
