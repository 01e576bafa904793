/*
 * Plain record in the Internal schema that ties an ERP system guid and routing type to tenant,
 * scope, client, environment and customer ids. Created is not nullable, so an unset instance holds
 * default(DateTimeOffset).
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Internal
{
    [SchemaAttribute("Internal")]    
    public class ErpInfo
    {        
        public string Id { get; set; }

        public string ErpSystemGuid { get; set; }

        public string ExportRoutingType { get; set; }

        public string TenantId { get; set; }

        public string ScopeId { get; set; }

        public string ClientId { get; set; }

        public string EnvironmentId { get; set; }
        public string CustomerId { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
