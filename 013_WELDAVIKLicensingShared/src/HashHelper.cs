/*
 * Turns text into an uppercase hex SHA-256 digest, used for UpnHash values in the message classes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace WELDAVIK.Licensing.Shared
{
    public static class HashHelper
    {
        public static string GetStringSha256Hash(string text)
        {
            // Null or empty input yields an empty string instead of a digest.
            if (String.IsNullOrEmpty(text))
                return String.Empty;

            using (var sha = new SHA256Managed())
            {
                // Lowercasing with the current culture makes the hash ignore case, e.g. "A@b" and
                // "a@B" hash alike.
                byte[] textData = Encoding.UTF8.GetBytes(text.ToLower());
                byte[] hash = sha.ComputeHash(textData);
                return BitConverter.ToString(hash).Replace("-", String.Empty);
            }
        }
    }
}
