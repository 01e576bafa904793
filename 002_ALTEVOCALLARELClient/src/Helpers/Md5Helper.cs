using System;
using System.IO;
using System.Security.Cryptography;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    public static class Md5Helper
    {
        /// <summary>
        /// MD5 of the rest of the stream, Base64 encoded (the form blob stores report it in).
        /// </summary>
        public static string CalculateBase64Md5(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }
    }
}
