/*
 * Request body naming an environment; EnvironmentId must be present and non-null in JSON.
 */
using Newtonsoft.Json;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class ScopeRequest
    {
        [JsonRequired]
        public string EnvironmentId { get; set; }
    }
}
