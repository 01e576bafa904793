/*
 * Scope sync message for one user, adding the user name and hash to ScopeBase to satisfy
 * IScopeUserMessage; JSON names are camel case and ScopeBase's three ids stay required.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;
using Newtonsoft.Json;

namespace WELDAVIK.Licensing.Shared
{
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class UserScopeSync : ScopeBase, IScopeUserMessage
    {
        public string Upn { get; set; }

        public string UpnHash { get; set; }

        public UserScopeSync() { }

        public UserScopeSync(string scopeId, string name, string description, string environmentId, string tenantId, string upn, string upnHash) : base(scopeId, name, description, environmentId, tenantId)
        {
            Upn = upn;

            // Keeps a supplied hash unchecked; when it is null or empty, HashHelper derives one
            // from upn, ignoring letter case.
            if (string.IsNullOrEmpty(upnHash))
                UpnHash = HashHelper.GetStringSha256Hash(upn);
            else
                UpnHash = upnHash;
        }

        public UserScopeSync(string scopeId, string name, string description, string environmentId, string tenantId, string upn) : base(scopeId, name, description, environmentId, tenantId)
        {
            Upn = upn;
            // Always derives the hash from upn.
            UpnHash = HashHelper.GetStringSha256Hash(upn);
        }
    }
}
