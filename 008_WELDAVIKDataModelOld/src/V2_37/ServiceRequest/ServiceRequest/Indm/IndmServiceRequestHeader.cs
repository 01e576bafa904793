/*
 * Abstract header for service requests: a GedmProcess in the ServiceRequest schema, marked
 * CreateUpdate, with no members of its own. It carries the process context fields and their
 * defaults unchanged.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm
{
    [Schema(GedmSchemaName.ServiceRequest)]
    [CreateUpdate]
    public abstract class IndmServiceRequestHeader: GedmProcess
    {
        protected IndmServiceRequestHeader() : base()
        {
        }
    }
}
