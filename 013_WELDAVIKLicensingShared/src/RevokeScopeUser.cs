/*
 * Revocation message for one user in a scope, adding the user name and its hash to the inherited
 * scope ids.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;

namespace WELDAVIK.Licensing.Shared
{
    public class RevokeScopeUser : RevokeScopeTenant, IScopeUserMessage
    {
        public RevokeScopeUser() { }

        public RevokeScopeUser(string scopeId, string environmentId, string tenantId, string upn, string upnHash) : base(scopeId, environmentId, tenantId)
        {
            Upn = upn;

            // A given hash is stored without checking it against upn; only a null or empty one is
            // computed, and a null upn then yields an empty string.
            if (string.IsNullOrEmpty(upnHash))
                UpnHash = HashHelper.GetStringSha256Hash(upn);
            else
                UpnHash = upnHash;
        }

        public RevokeScopeUser(string scopeId, string environmentId, string tenantId, string upn) : base(scopeId, environmentId, tenantId)
        {
            Upn = upn;
            // Always recomputes the hash from upn.
            UpnHash = HashHelper.GetStringSha256Hash(upn);
        }

        public string Upn { get; set; }

        public string UpnHash { get; set; }
    }
}
