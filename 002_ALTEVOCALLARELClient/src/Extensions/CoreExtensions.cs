/*
 * Turns an identifier into a stable hash-based id and recognises such ids by their shape.
 * GenerateHashId upper-cases the id with the invariant culture, so ids differing only in letter
 * case hash alike. It then takes SHA-256 of the UTF-16 bytes and appends a fixed postfix, and
 * IsEncodedSha256 accepts exactly that length and postfix.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class CoreExtensions
    {
        private const string Sha256IdPostFix = "_-_";

        /// <summary>
        /// 32 hash bytes at two hex digits each give 64 characters; with the 3-character postfix
        /// that makes 67.
        /// </summary>
        private const int Sha256WithPostFixLength = 67;

        public static string GenerateHashId(this string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            using (var sha256 = SHA256.Create())
            {
                byte[] hashBytes = sha256.ComputeHash(Encoding.Unicode.GetBytes(id.ToUpper(CultureInfo.InvariantCulture)));
                string hashId = string.Empty;

                foreach (var item in hashBytes)
                {
                    hashId += item.ToString("X2");
                }

                hashId += Sha256IdPostFix;

                return hashId;
            }
        }

        public static bool IsEncodedSha256(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            if (value.Length != Sha256WithPostFixLength)
            {
                return false;
            }

            // Only length and postfix are checked; the 64 leading characters are not tested for
            // being hex digits.
            if (!value.EndsWith(Sha256IdPostFix))
            {
                return false;
            }

            return true;
        }
    }
}
