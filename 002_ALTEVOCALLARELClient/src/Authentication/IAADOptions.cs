namespace ALTEVO.CALLAREL.Client.Authentication
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// General options for AAD login.
    /// </summary>
    public interface IAADOptions
    {
        /// <summary>
        /// Gets an authority - e.g. https://login.microsoftonline.com/{tenant id or domain}.
        /// </summary>
        string Authority { get; }

        /// <summary>
        /// Gets a key prefix to use in the token cache.
        /// </summary>
        string CacheAuthTokenPrefixKey { get; }

        /// <summary>
        /// Gets token minimum validity prior to expiration (execution time).
        /// </summary>
        double MinutesToAccountExpiration { get; }

        /// <summary>
        /// Gets OAuth2 scopes to request.
        /// </summary>
        IEnumerable<string> Scopes { get; }

        /// <summary>
        /// Gets a policy.
        /// </summary>
        string Policy { get; }

        /// <summary>
        /// Gets a main service id.
        /// </summary>
        string ServiceId { get; }

        /// <summary>
        /// Gets an application id.
        /// </summary>
        string ApplicationId { get; }

        /// <summary>
        /// Gets redirect URI accepted by AAD.
        /// </summary>
        Uri RedirectUri { get; }
    }
}
