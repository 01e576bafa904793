/*
 * Request body naming an environment and scope; JSON missing either value, or giving it as null,
 * fails to deserialize.
 */
using Newtonsoft.Json;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class ClientRequest
    {
        [JsonRequired]
        public string EnvironmentId { get; set; }

        [JsonRequired]
        public string ScopeId { get; set; }

    }
}
