using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Authentication
{
    /// <summary>
    /// Azure Active Directory account; its values are read from the access token's claims.
    /// </summary>
    public class AADAccount : IAccount
    {
        public AADAccount()
        {
        }

        public AADAccount(string accessToken)
        {
            var jwt = new JwtSecurityToken(accessToken);
            string Claim(string type) => jwt.Claims.FirstOrDefault(c => c.Type == type)?.Value;

            AccessToken = accessToken;
            AccessTokenExpiresUTC = jwt.ValidTo == DateTime.MinValue ? DateTimeOffset.MinValue : new DateTimeOffset(jwt.ValidTo, TimeSpan.Zero);
            Name = Claim("name");
            FirstName = Claim("given_name");
            LastName = Claim("family_name");
            UserPrincipalName = Claim("upn");
            TenantId = Claim("tid");
        }

        public string AccessToken { get; set; }
        public DateTimeOffset AccessTokenExpiresUTC { get; set; }
        public string MobileServiceClientToken { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPrincipalName { get; set; }
        public string TenantId { get; set; }

        /// <summary>
        /// Expiry of the backend session token (its "exp" claim); MinValue without a token.
        /// </summary>
        public DateTimeOffset MobileServiceClientTokenExpiresUTC => string.IsNullOrEmpty(MobileServiceClientToken)
            ? DateTimeOffset.MinValue
            : new DateTimeOffset(new JwtSecurityToken(MobileServiceClientToken).ValidTo, TimeSpan.Zero);

        /// <summary>
        /// True while the access token has not expired.
        /// </summary>
        public bool IsValid => AccessTokenExpiresUTC > DateTimeOffset.UtcNow;
    }
}
