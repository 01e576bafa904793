/*
 * Gives the service-request header its own base on top of the process type, adding no members.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestHeader : GedmProcess
    {
    }
}
