/*
 * Plain internal-schema record of identifiers: an ERP system guid, a tenant, scope, client,
 * environment and customer, plus an export routing type and a creation time. Created is not
 * nullable, so an unset value is default(DateTimeOffset).
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.Internal
{
    [Schema(GedmSchemaName.Internal)]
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
