/*
 * Static helpers that turn a non-empty string into an uppercase hexadecimal digest: MD5 over its
 * ASCII bytes or SHA-256 over its UTF-8 bytes. The licensing client base hashes bearer tokens with
 * the SHA-256 form to build cache keys.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace WELDAVIK.Licensing.Client.Helpers
{
    public class CryptoHelper
    {
        public static string CalculateMd5Hash(string input)
        {
            // An empty string is rejected like null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(input))
            {
                throw new ArgumentNullException(nameof(input));
            }

            byte[] inputBytes = Encoding.ASCII.GetBytes(input);
            byte[] hash = MD5.Create().ComputeHash(inputBytes);

            var sb = new StringBuilder();
            foreach (var t in hash)
            {
                // Each byte becomes two uppercase hex digits, so MD5 yields 32 characters and
                // SHA-256 yields 64.
                sb.Append(t.ToString("X2"));
            }

            return sb.ToString();
        }

        internal static string CalculateSha256Hash(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                throw new ArgumentNullException(nameof(input));
            }

            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hash;
            using (var sha = SHA256.Create())
            {
                hash = sha.ComputeHash(inputBytes);
            }

            var sb = new StringBuilder();
            foreach (var t in hash)
            {
                sb.Append(t.ToString("X2"));
            }

            return sb.ToString();
        }
    }
}
