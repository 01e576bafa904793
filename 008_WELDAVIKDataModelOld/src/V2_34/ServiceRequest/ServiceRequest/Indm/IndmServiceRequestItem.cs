/*
 * Adds a note and a volume to the resource base for a service-request line item. The volume starts
 * at 0 and the note stays null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestItem : GedmResource
    {
        protected IndmServiceRequestItem()
        {
            IndmVolume = 0;
        }

        public string IndmNote { get; set; }

        public double IndmVolume { get; set; }
    }
}
