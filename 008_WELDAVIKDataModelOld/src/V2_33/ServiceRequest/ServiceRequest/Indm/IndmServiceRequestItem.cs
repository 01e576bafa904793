/*
 * Serves as the abstract item layer over GedmResource. It adds a note and a numeric volume.
 */
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")][CreateUpdate]public abstract class IndmServiceRequestItem : WELDAVIK.DataModel.Old.V2_33.Generic.GedmResource
    {
        protected IndmServiceRequestItem ()
        {
            // Sets the volume to the same 0 that a double gets by default. IndmNote gets no
            // initializer and starts null.
            IndmVolume = 0;
        }
    public string IndmNote { get; set; }
    public double IndmVolume { get; set; }
    }
}
