/*
 * Abstract header that adds only its schema and CreateUpdate attributes to GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestHeader : GedmProcess
    {
    }
}
