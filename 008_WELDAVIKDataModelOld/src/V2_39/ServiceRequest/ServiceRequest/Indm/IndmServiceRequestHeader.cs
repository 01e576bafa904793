/*
 * Abstract service-request header in the ServiceRequest schema. It adds no members of its own, so
 * every envelope field comes from GedmProcess.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm
{
    [CreateUpdate]
    [Schema(SchemaAttribute.ServiceRequest)]
    public abstract class IndmServiceRequestHeader : GedmProcess
    {
        #region Constructors
        protected IndmServiceRequestHeader()
        {
        }
        #endregion Constructors
    }
}
