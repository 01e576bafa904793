/*
 * Revocation message for a scope within an environment and tenant, and the base for client and
 * user revocations. All three ids are JSON-required, so any derived message deserialized without
 * them fails.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;

namespace WELDAVIK.Licensing.Shared
{
    public class RevokeScopeTenant : IScopeTenantMessage
    {
        public RevokeScopeTenant() { }

        public RevokeScopeTenant(string scopeId, string environmentId, string tenantId)
        {
            ScopeId = scopeId;
            EnvironmentId = environmentId;
            TenantId = tenantId;
        }

        [Newtonsoft.Json.JsonRequired]
        public string ScopeId { get; set; }

        [Newtonsoft.Json.JsonRequired]
        public string EnvironmentId { get; set; }

        [Newtonsoft.Json.JsonRequired]
        public string TenantId { get; set; }
    }
}
