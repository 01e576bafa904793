/*
 * Message for adding or removing an application; the JsonObject attribute makes Newtonsoft.Json
 * write camelCase property names, and the nested constants name the operations.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WELDAVIK.Discovery.Shared
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ApplicationSync: MessageBase
    {
        public string EnvironmentId { get; set; }
        public string ApplicationId { get; set; }
        public string Name { get; set; }
        public string ApplicationADId { get; set; }
        public string URL { get; set; }

        public class MessageNames
        {
            /// <summary>
            /// Each value equals its identifier, which OperationNames reads via nameof, so keep the
            /// two matching.
            /// </summary>
            public const string AddApplication = "AddApplication";
            public const string RemoveApplication = "RemoveApplication";
        }
    }
}
