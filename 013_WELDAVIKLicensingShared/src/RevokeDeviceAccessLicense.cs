/*
 * Revokes a user's device access license for an application in a tenant, with
 * DeviceAccessLicense's identity fields but no license data; TenantId and ApplicationId are
 * required.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;
using Newtonsoft.Json;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class RevokeDeviceAccessLicense : IDeviceAccessMessage
    {
        [JsonRequired]
        public string TenantId { get; set; }

        public string Upn { get; set; }

        public string UpnHash { get; set; }

        [JsonRequired]
        public string ApplicationId { get; set; }
    }
}
