// Stands in for the servers' token handling: reads the sign-in stand-in's JWTs and issues the mobile backend's own signed JWTs.
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace CALLAREL.Servers
{
    public static class Tokens
    {
        /// <summary>
        /// The payload of a JWT that has not expired, without a signature check; null otherwise.
        /// </summary>
        public static JObject ReadPayload(string jwt)
        {
            var parts = jwt?.Split('.');
            if (parts == null || parts.Length != 3)
                return null;
            try
            {
                var payload = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(parts[1])));
                var exp = (long?)payload["exp"];
                return exp == null || exp <= DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? null : payload;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The payload of the request's Bearer token, or null when it is missing, malformed or expired.
        /// </summary>
        public static JObject Bearer(HttpRequest request)
        {
            string value = request.Headers.Authorization;
            return value != null && value.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? ReadPayload(value.Substring(7).Trim()) : null;
        }

        public static string Issue(JObject payload, byte[] key)
        {
            string head = Base64UrlEncode(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")) + "." + Base64UrlEncode(Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None)));
            return head + "." + Sign(head, key);
        }

        /// <summary>
        /// The payload of a token this process issued, or null when the signature is wrong or it has expired.
        /// </summary>
        public static JObject Verify(string jwt, byte[] key)
        {
            int last = jwt?.LastIndexOf('.') ?? -1;
            if (last < 0 || !CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(Sign(jwt.Substring(0, last), key)), Encoding.ASCII.GetBytes(jwt.Substring(last + 1))))
                return null;
            return ReadPayload(jwt);
        }

        public static string Sign(string text, byte[] key)
        {
            return Base64UrlEncode(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(text)));
        }

        public static string Base64UrlEncode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Decodes standard and URL-safe base64, with or without padding.
        /// </summary>
        public static byte[] Base64UrlDecode(string text)
        {
            string s = text.Replace('-', '+').Replace('_', '/').TrimEnd('=');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }
}
