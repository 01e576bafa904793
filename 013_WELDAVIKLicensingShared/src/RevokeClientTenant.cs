/*
 * Revocation message for a client within a scope, environment and tenant, adding ClientId to the
 * scope fields; only the inherited three are JSON-required.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;

namespace WELDAVIK.Licensing.Shared
{
    public class RevokeClientTenant : RevokeScopeTenant, IClientTenantMessage
    {
        public RevokeClientTenant() { }

        public RevokeClientTenant(string clientId, string scopeId, string environmentId, string tenantId) :
            base(scopeId, environmentId, tenantId)
        {
            ClientId = clientId;
        }

        public string ClientId { get; set; }
    }
}
