/*
 * Abstract process-level header for service requests. It only inherits GedmProcess members and
 * defaults and adds the ServiceRequest schema and CreateUpdate markers.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]    
    public abstract class IndmServiceRequestHeader : GedmProcess
    {
    }
}
