// Stands in for the file service: upload and download links into the blob store for the caller's scope and client, and hash validation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using WELDAVIK.Cloud.FileService.Shared.Dto;

namespace CALLAREL.Servers
{
    public static class FileService
    {
        private static readonly TimeSpan LinkLifetime = TimeSpan.FromHours(1);

        public static void Map(WebApplication app, ServerState state)
        {
            var files = app.MapGroup(Discovery.PathOf(state, "ALTEVO.Cloud.FileService") + "/api/v2.0/files");

            files.MapGet("{path}/uploadUri", (HttpRequest request, string path) =>
                Link(state, request, path, "w", LinkLifetime));

            files.MapGet("{path}/downloadUri", (HttpRequest request, string path) =>
                Link(state, request, path, "r", LinkLifetime));

            files.MapGet("{path}/downloadUri/{minutes}", (HttpRequest request, string path, string minutes) =>
                double.TryParse(minutes.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) && value > 0
                    ? Link(state, request, path, "r", TimeSpan.FromMinutes(value))
                    : ServerState.Error(400, "The link lifetime must be a positive number of minutes."));

            // Answers only the files whose stored MD5 differs from the caller's, and the missing ones with BlobNotFound.
            files.MapPost("validateHashes", async (HttpRequest request) =>
            {
                string prefix = Prefix(state, request);
                if (prefix == null)
                    return ServerState.Error(401, "A valid bearer token and a scope and client of its tenant are required.");
                var hashes = (await ServerState.ReadBody(request))?.ToObject<List<FileHashInDto>>();
                if (hashes == null)
                    return ServerState.Error(400, "A list of file hashes is required.");
                var result = new List<FileHashDto>();
                lock (state.Sync)
                {
                    foreach (var hash in hashes)
                    {
                        state.Blobs.TryGetValue(Blobs.Attachments + "/" + prefix + hash.FileName, out var blob);
                        if (blob == null)
                            result.Add(new FileHashDto { FileName = hash.FileName, Error = "The specified blob does not exist. x-ms-error-code: BlobNotFound" });
                        else if (blob.ContentMd5 != hash.ContentMd5)
                            result.Add(new FileHashDto { FileName = hash.FileName, ContentMd5 = blob.ContentMd5 });
                    }
                }
                return ServerState.Json(result);
            });
        }

        private static IResult Link(ServerState state, HttpRequest request, string encodedPath, string permission, TimeSpan lifetime)
        {
            string prefix = Prefix(state, request);
            if (prefix == null)
                return ServerState.Error(401, "A valid bearer token and a scope and client of its tenant are required.");
            string name;
            try
            {
                name = prefix + Encoding.UTF8.GetString(Tokens.Base64UrlDecode(Uri.UnescapeDataString(encodedPath)));
            }
            catch (FormatException)
            {
                return ServerState.Error(400, "The file path must be base64 encoded.");
            }
            if (permission == "r")
            {
                lock (state.Sync)
                {
                    if (!state.Blobs.ContainsKey(Blobs.Attachments + "/" + name))
                        return ServerState.Error(403, "The specified blob does not exist.");
                }
            }
            return ServerState.Json(state.BlobUri(Blobs.Attachments, name, permission, lifetime));
        }

        /// <summary>
        /// Files are kept per scope and client: "scope/client/" for a scope and client of the token's tenant, else null.
        /// </summary>
        private static string Prefix(ServerState state, HttpRequest request)
        {
            string scopeId = request.Headers["ScopeID"], clientId = request.Headers["ClientID"];
            return state.Partition(Tokens.Bearer(request), scopeId, clientId) == null ? null : ServerState.PartitionKey(scopeId, clientId) + "/";
        }
    }
}
