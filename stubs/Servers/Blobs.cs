// Stands in for the blob storage behind the file and snapshot services: PUT and GET of blobs through the signed, time-limited links they hand out.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace CALLAREL.Servers
{
    public static class Blobs
    {
        public const string Attachments = "attachments";
        public const string Snapshots = "snapshots";

        public static void Map(WebApplication app, ServerState state)
        {
            foreach (string container in new[] { Attachments, Snapshots })
            {
                app.MapPut("/" + container + "/{**name}", async (HttpRequest request, HttpResponse response, string name) =>
                {
                    if (!Authorized(state, request, container, name, "w"))
                        return ServerState.Error(403, "AuthenticationFailed: the link is not valid for writing or has expired.");
                    if (request.Headers["x-ms-blob-type"] != "BlockBlob")
                        return ServerState.Error(400, "x-ms-blob-type: BlockBlob is required.");
                    var content = new MemoryStream();
                    await request.Body.CopyToAsync(content);
                    var blob = new Blob(content.ToArray(), request.ContentType ?? "application/octet-stream");
                    lock (state.Sync)
                        state.Blobs[container + "/" + name] = blob;
                    response.Headers.ETag = blob.ETag;
                    response.Headers["Content-MD5"] = blob.ContentMd5;
                    return Results.StatusCode(201);
                });

                app.MapGet("/" + container + "/{**name}", (HttpRequest request, HttpResponse response, string name) =>
                {
                    if (!Authorized(state, request, container, name, "r"))
                        return ServerState.Error(403, "AuthenticationFailed: the link is not valid for reading or has expired.");
                    Blob blob;
                    lock (state.Sync)
                        state.Blobs.TryGetValue(container + "/" + name, out blob);
                    // A missing blob gets 403 here, where Azure Blob Storage answers 404 with
                    // BlobNotFound. Range headers are ignored below, though Azure honours them.
                    if (blob == null)
                        return ServerState.Error(403, "The specified blob does not exist.");
                    response.Headers.ETag = blob.ETag;
                    response.Headers["Content-MD5"] = blob.ContentMd5;
                    return Results.Bytes(blob.Content, blob.ContentType, null, false, blob.LastModified);
                });
            }
        }

        /// <summary>
        /// Checks only sp, se and sig, with se in Unix seconds. An Azure SAS writes se as an ISO
        /// 8601 time and signs more fields.
        /// </summary>
        private static bool Authorized(ServerState state, HttpRequest request, string container, string name, string permission)
        {
            string signature = Tokens.Sign($"{permission}|{container}/{name}|{request.Query["se"]}", state.Key);
            return request.Query["sp"] == permission && long.TryParse(request.Query["se"], out long expiry)
                && expiry > DateTimeOffset.UtcNow.ToUnixTimeSeconds() && request.Query["sig"] == signature;
        }
    }
}
