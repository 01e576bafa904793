/*
 * Internal record of an ERP system holding its guid, export routing type, several scope ids, and a
 * non-nullable creation time.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Internal
{
    [Schema("Internal")]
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
