using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace WELDAVIK.Discovery.Shared
{
    /// <summary>
    /// Represents synced environments for specific tenant for exchange in queue
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    [Obsolete("Will be removed in future release")]
    public class TenantEnvironmentSync
    {
        public string EnvironmentId { get; set; }
        /// <summary>
        /// TenantId is a string here, while other tenant types use Guid.
        /// </summary>
        public string TenantId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
