/*
 * Revocation message for one user of a client, carrying the user name and its hash alongside the
 * inherited client, scope, environment and tenant ids.
 */
using WELDAVIK.Licensing.Shared.SyncData.Messages.Bases;

namespace WELDAVIK.Licensing.Shared
{
    public class RevokeClientUser : RevokeClientTenant, IClientUserMessage
    {
        public string Upn { get; set; }

        public string UpnHash { get; set; }

        public RevokeClientUser() { }

        public RevokeClientUser(string clientId, string scopeId, string environmentId, string tenantId, string upn, string upnHash) : base(clientId, scopeId, environmentId, tenantId)
        {
            Upn = upn;

            // A supplied hash is kept without checking it against upn; otherwise it is derived
            // from upn, yielding an empty string if upn is null or empty.
            if (string.IsNullOrEmpty(upnHash))
                UpnHash = HashHelper.GetStringSha256Hash(upn);
            else
                UpnHash = upnHash;
        }

        public RevokeClientUser(string clientId, string scopeId, string environmentId, string tenantId, string upn) : base(clientId, scopeId, environmentId, tenantId)
        {
            Upn = upn;
            // Always derives the hash, so UpnHash matches HashHelper output for upn.
            UpnHash = HashHelper.GetStringSha256Hash(upn);
        }


    }
}
