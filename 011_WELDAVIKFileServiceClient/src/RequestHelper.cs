/*
 * Builds the header set that identifies the caller's scope and client to the file service, and
 * maps a file path's extension to a MIME type.
 */
using WELDAVIK.Cloud.Extention.Client.Helpers;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using System.IO;

namespace WELDAVIK.FileService.Client
{
    public class RequestHelper
    {
        public static HttpHeaders GetHeaders(string scopeId, string clientId)
        {
            HttpHeaders httpHeaders = new HttpHeaders();
            // The key sent is the enum member's name, so renaming a HeaderKey member changes the
            // header on the wire.
            httpHeaders.Add(new System.Collections.Generic.KeyValuePair<string, string>(HeaderKey.ScopeID.ToString(), scopeId));
            httpHeaders.Add(new System.Collections.Generic.KeyValuePair<string, string>(HeaderKey.ClientID.ToString(), clientId));
            return httpHeaders;
        }

        public static string GetMimeType(string stgPathFileName)
        {
            // Path.GetExtension keeps the leading dot, e.g. "upload/foto.png" gives ".png".
            return MimeTypeMap.GetMimeType(Path.GetExtension(stgPathFileName));
        }

        public static HttpHeaders GetHeaders(FileServiceParameters parameters)
        {
            return GetHeaders(parameters.ScopeId, parameters.ClientId);
        }
    }
}
