/*
 * Abstract service-request line item, a GedmResource that carries a note and a numeric volume.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm
{
    [CreateUpdate]
    [Schema(SchemaAttribute.ServiceRequest)]
    public abstract class IndmServiceRequestItem : GedmResource
    {
        public string IndmNote { get; set; }
        public double IndmVolume { get; set; }

        #region Constructors
        protected IndmServiceRequestItem()
        {
            // Setting the volume to 0 matches the double default. IndmNote is not set and stays
            // null.
            IndmVolume = 0;
        }
        #endregion Constructors
    }
}
