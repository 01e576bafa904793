/*
 * An abstract header type that adds no members to GedmProcess. It only carries the ServiceRequest
 * schema and CreateUpdate attributes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")][CreateUpdate]public abstract class IndmServiceRequestHeader : WELDAVIK.DataModel.Old.V2_33.Generic.GedmProcess
    {

    }
}
