/*
 * License record for one user of an application in a tenant: allowed features, device limit,
 * validity flag and registered device ids. TenantId and ApplicationId are required in JSON;
 * UpnHash holds whatever the sender sets, as nothing here computes it from Upn.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class DeviceAccessLicense : IDeviceAccessMessage
    {
        [JsonRequired]
        public string TenantId { get; set; }

        public string Upn { get; set; }

        public string UpnHash { get; set; }

        [JsonRequired]
        public string ApplicationId { get; set; }

        public List<string> AllowedFeatures { get; set; }

        public int MaxAllowedDevices { get; set; }

        public bool IsValid { get; set; }

        public List<string> RegisteredDevices { get; set; }

    }
}
