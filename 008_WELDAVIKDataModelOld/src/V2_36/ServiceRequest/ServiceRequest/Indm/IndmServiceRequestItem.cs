/*
 * Abstract service-request line that adds a note and a numeric volume to GedmResource. The
 * constructor sets IndmVolume to 0, and IndmNote is left null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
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
