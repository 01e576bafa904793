using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Upgrade;
using Xunit;

namespace Client.Tests
{
    public class AccountAndVersionTests
    {
        private static string Token(DateTime expires, params Claim[] claims)
            => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims, notBefore: expires.AddHours(-2), expires: expires));

        [Fact]
        public void AnAccountTakesItsValuesFromTheTokensClaims()
        {
            var expires = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var account = new AADAccount(Token(expires, new Claim("name", "Max Muster"), new Claim("given_name", "Max"), new Claim("family_name", "Muster"),
                new Claim("upn", "max@contoso.example"), new Claim("tid", "tenant-1")));
            Assert.Equal(("Max Muster", "Max", "Muster"), (account.Name, account.FirstName, account.LastName));
            Assert.Equal(("max@contoso.example", "tenant-1"), (account.UserPrincipalName, account.TenantId));
            Assert.Equal(new DateTimeOffset(expires), account.AccessTokenExpiresUTC);
            Assert.True(account.IsValid);
            Assert.False(new AADAccount(Token(DateTime.UtcNow.AddMinutes(-1))).IsValid);
        }

        [Theory]
        [InlineData("2.9.0", "2.10.0")]
        [InlineData("2.39.9", "2.40.0")]
        [InlineData("2.40.0", "2.40.0.1")]
        public void VersionsOrderByTheirNumbersNotTheirText(string lower, string higher)
            => Assert.True(new VersionCode(lower) < new VersionCode(higher) && new VersionCode(higher) > new VersionCode(lower));

        [Fact]
        public void AMissingRevisionCountsAsZeroAndNoVersionComesFirst()
        {
            Assert.True(new VersionCode("2.28.0") == new VersionCode(2, 28, 0, 0));
            Assert.True(null < VersionCode.Zero);
        }
    }
}
