/*
 * Carries a client's identity within a scope, environment and tenant, plus a display name and
 * description, and satisfies IClientTenantMessage through its four id properties.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;

namespace WELDAVIK.Licensing.Shared
{
    public class ClientBase : IClientTenantMessage
    {
        public ClientBase() { }
        /// <summary>
        /// Arguments are stored unchanged; name is the third parameter, after clientId and scopeId.
        /// </summary>
        public ClientBase(string clientId, string scopeId, string name, string description, string environmentId, string tenantId)
        {
            ClientId = clientId;
            ScopeId = scopeId;
            Description = description;
            EnvironmentId = environmentId;
            Name = name;
            TenantId = tenantId;
        }

        public string Name { get; set; }

        public string ClientId { get; set; }

        public string ScopeId { get; set; }

        public string Description { get; set; }

        public string EnvironmentId { get; set; }

        public string TenantId { get; set; }
    }
}
