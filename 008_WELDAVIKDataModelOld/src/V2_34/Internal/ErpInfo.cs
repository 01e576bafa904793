/*
 * Records an ERP link: a system GUID, an export routing type, tenant, scope, client and
 * environment ids, and a creation time. Created is non-nullable, so if it is never set it holds
 * DateTimeOffset.MinValue.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_34.Internal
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

        public DateTimeOffset Created { get; set; }
    }
}
