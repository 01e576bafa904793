/*
 * Abstract service-request header that adds nothing to GedmProcess and keeps all of its process
 * fields and defaults.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestHeader : GedmProcess
    {
        protected IndmServiceRequestHeader() { }
    }
}
