using System.Text;

namespace WELDAVIK.Cloud.Extention.Client.Models
{
    public static class Base64Encoding
    {
        /// <summary>
        /// UTF-8 bytes in the URL-safe base64 alphabet ('-' and '_' for '+' and '/', padding kept),
        /// so a file path fits one URL path segment.
        /// </summary>
        public static string EncodeBase64(string text)
        {
            return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).Replace('+', '-').Replace('/', '_');
        }
    }
}
