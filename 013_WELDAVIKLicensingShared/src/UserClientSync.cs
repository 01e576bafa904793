/*
 * Client sync message for one user, adding the user name and its SHA-256 hash to ClientBase so it
 * satisfies IClientUserMessage; JSON property names are camel case.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;
using Newtonsoft.Json;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class UserClientSync : ClientBase, IClientUserMessage
    {
        public string Upn { get; set; }

        public string UpnHash { get; set; }

        public UserClientSync() { }

        public UserClientSync(string clientId, string scopeId, string name, string description, string environmentId, string tenantId, string upn, string upnHash) : 
            base(clientId, scopeId, name, description, environmentId, tenantId)
        {
            Upn = upn;

            // A non-empty upnHash is stored as given, even if it does not match upn; otherwise the
            // hash comes from the lowercased upn, so "User@x" and "user@x" give the same value.
            if (string.IsNullOrEmpty(upnHash))
                UpnHash = HashHelper.GetStringSha256Hash(upn);
            else
                UpnHash = upnHash;
        }

        public UserClientSync(string clientId, string scopeId, string name, string description, string environmentId, string tenantId, string upn) :
            base(clientId, scopeId, name, description, environmentId, tenantId)
        {
            Upn = upn;
            // Always computes the hash; a null or empty upn leaves an empty string.
            UpnHash = HashHelper.GetStringSha256Hash(upn);
        }
    }
}
