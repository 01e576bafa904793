/*
 * Abstract service-request header; takes every field from GedmProcess and adds none.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;

[Schema(nameof(ServiceRequest))]
[CreateUpdate]
public abstract class IndmServiceRequestHeader : GedmProcess
{
}
