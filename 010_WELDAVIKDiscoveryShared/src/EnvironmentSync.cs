/*
 * Message for adding or removing an environment, serialized with camelCase names; its nested
 * constants are the identifiers that OperationNames reads through nameof.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WELDAVIK.Discovery.Shared
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class EnvironmentSync: MessageBase
    {
        public string EnvironmentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public class MessageNames
        {
            public const string AddEnvironment = "AddEnvironment";
            public const string RemoveEnvironment = "RemoveEnvironment";
        }
    }
}
