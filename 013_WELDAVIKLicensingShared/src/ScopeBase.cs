/*
 * Scope data with a name and description within an environment and tenant, implementing
 * IScopeTenantMessage. ScopeId, EnvironmentId and TenantId are required when deserialized, while
 * Name and Description may be absent.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;
using Newtonsoft.Json;

namespace WELDAVIK.Licensing.Shared
{
    public class ScopeBase : IScopeTenantMessage
    {
        public ScopeBase() { }

        /// <summary>
        /// Name is the second argument, between scopeId and description.
        /// </summary>
        public ScopeBase(string scopeId, string name, string description, string environmentId, string tenantId)
        {
            ScopeId = scopeId;
            Description = description;
            EnvironmentId = environmentId;
            Name = name;
            TenantId = tenantId;
        }

        public string Name { get; set; }

        [JsonRequired]
        public string ScopeId { get; set; }

        public string Description { get; set; }

        [JsonRequired]
        public string EnvironmentId { get; set; }

        [JsonRequired]
        public string TenantId { get; set; }
    }
}
