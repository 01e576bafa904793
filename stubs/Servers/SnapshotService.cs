// Stands in for the snapshot service: the upload link for a support snapshot zip of the caller's scope and client.
using System;
using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace CALLAREL.Servers
{
    public static class SnapshotService
    {
        public static void Map(WebApplication app, ServerState state)
        {
            // The file name is standard base64 and may hold '/', so it and the closing "url" are taken as one rest.
            app.MapGet(Discovery.PathOf(state, "ALTEVO.SnapshotService") + "/api/v1.0/files/{scopeId}/{clientId}/{snapshotDt}/{**rest}", (HttpRequest request, string scopeId, string clientId, string snapshotDt, string rest) =>
            {
                if (state.Partition(Tokens.Bearer(request), scopeId, clientId) == null)
                    return ServerState.Error(401, "A valid bearer token and a scope and client of its tenant are required.");
                if (!rest.EndsWith("/url") || !DateTimeOffset.TryParse(snapshotDt, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var timestamp))
                    return ServerState.Error(404, "Unknown snapshot route.");
                string fileName;
                try
                {
                    fileName = Encoding.UTF8.GetString(Tokens.Base64UrlDecode(rest.Substring(0, rest.Length - 4)));
                }
                catch (FormatException)
                {
                    return ServerState.Error(400, "The file name must be base64 encoded.");
                }
                if (fileName.Length == 0 || fileName.Contains('/'))
                    return ServerState.Error(400, "A plain file name is required.");
                string name = $"{ServerState.PartitionKey(scopeId, clientId)}/{timestamp.UtcDateTime:yyyyMMdd'T'HHmmss'Z'}/{fileName}";
                return ServerState.Json(state.BlobUri(Blobs.Snapshots, name, "w", TimeSpan.FromMinutes(30)));
            });
        }
    }
}
