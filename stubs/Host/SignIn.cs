// Stands in for the platform's Azure AD sign-in (ADAL's interactive login on the device): it signs in the one
// stand-in user the servers' seed knows and issues an unsigned JWT for it, valid for an hour.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Helpers;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json.Linq;

namespace CALLAREL.Host
{
    public sealed class AADOptions : IAADOptions
    {
        public string Authority => AppConstants.Authority;

        public string CacheAuthTokenPrefixKey => AppConstants.CacheAuthTokenPreKey;

        public double MinutesToAccountExpiration => AppConstants.MinutesToAccountExpiration;

        public IEnumerable<string> Scopes => new[] { "openid", "profile" };

        public string Policy => null;

        public string ServiceId => AppConstants.ServiceId;

        public string ApplicationId => AppConstants.ApplicationId;

        public Uri RedirectUri => new Uri(AppConstants.AuthenticationRedirectUri_Android);
    }

    public sealed class SignInStandIn : IAADPlatformAuthenticator
    {
        public const string Upn = "max.muster@contoso.example";
        public const string ObjectId = "0d000000-0000-4000-8000-000000000001";
        public const string TenantId = "7e000000-0000-4000-8000-000000000001";

        public Task<AuthenticationResult> GetAuthenticationResultAsync(IAADOptions options, AuthenticationContext authContext, string serviceID = null)
        {
            var now = DateTimeOffset.UtcNow;
            var expiresOn = now.AddHours(1);
            var payload = new JObject
            {
                ["aud"] = serviceID ?? options.ServiceId,
                ["iss"] = $"https://sts.windows.net/{TenantId}/",
                ["oid"] = ObjectId,
                ["tid"] = TenantId,
                ["upn"] = Upn,
                ["unique_name"] = Upn,
                ["name"] = "Max Muster",
                ["given_name"] = "Max",
                ["family_name"] = "Muster",
                ["iat"] = now.ToUnixTimeSeconds(),
                ["nbf"] = now.ToUnixTimeSeconds(),
                ["exp"] = expiresOn.ToUnixTimeSeconds()
            };
            // The token carries no signature (alg none), unlike one that Azure AD issues.
            var token = Encode("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Encode(payload.ToString(Newtonsoft.Json.Formatting.None)) + ".";
            if (serviceID == null)
                Console.WriteLine($"[Sign-in] {Upn}");
            return Task.FromResult(CreateResult(token, expiresOn));
        }

        private static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// ADAL builds its results itself only: its constructors are internal.
        /// </summary>
        private static AuthenticationResult CreateResult(string token, DateTimeOffset expiresOn)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var adalResultType = typeof(AuthenticationResult).Assembly.GetType("Microsoft.Identity.Core.Cache.AdalResult", true);
            var adalResult = Activator.CreateInstance(adalResultType, flags, null, new object[] { "Bearer", token, expiresOn }, null);
            return (AuthenticationResult)Activator.CreateInstance(typeof(AuthenticationResult), flags, null, new[] { adalResult }, null);
        }
    }
}
