/*
 * Request body about a license for one device of an application; ApplicationId and DeviceId are
 * required when deserializing, while the descriptive device details are optional and stored as
 * given.
 */
using Newtonsoft.Json;
using System;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class DeviceLicenseRequest
    {
        [JsonRequired]
        public string ApplicationId { get; set; }

        [JsonRequired]
        public string DeviceId { get; set; }

        public string Name { get; set; }

        public string Model { get; set; }
        public string Manufacturer { get; set; }

        public string OsVersion { get; set; }

        public string Platform { get; set; }

        public string Idiom { get; set; }
    }
}
