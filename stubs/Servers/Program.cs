// Stands in for the outside servers the app calls: one process on 127.0.0.1 serving discovery, the mobile backend,
// licensing, the file service with its blob store and the snapshot service, seeded from servers-data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CALLAREL.Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args.Length > 0 ? int.Parse(args[0]) : 5080).Run();
        }

        public static WebApplication Build(int port)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var state = new ServerState(ServerState.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "servers-data.json"))), $"http://127.0.0.1:{port}");
            // A host that runs the servers in its own process (a test) reads their state from here.
            ((IApplicationBuilder)app).Properties[nameof(ServerState)] = state;
            app.MapGet("/", () => "ok");
            Discovery.Map(app, state);
            Licensing.Map(app, state);
            Blobs.Map(app, state);
            FileService.Map(app, state);
            SnapshotService.Map(app, state);
            MobileBackend.Map(app, state);
            return app;
        }
    }

    /// <summary>
    /// Everything the servers keep: the seed data, the tables of each scope and client, the blobs, and the key that signs
    /// the backend's tokens and the blob links.
    /// </summary>
    public class ServerState
    {
        public readonly object Sync = new object();
        public readonly JObject Data;
        public readonly string BaseUrl;
        public readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
        public readonly Dictionary<string, Dictionary<string, Dictionary<string, JObject>>> Partitions = new Dictionary<string, Dictionary<string, Dictionary<string, JObject>>>();
        public readonly Dictionary<string, Blob> Blobs = new Dictionary<string, Blob>();
        public readonly List<JObject> Snapshots = new List<JObject>();
        private long _version;
        private DateTimeOffset _lastStamp;

        public ServerState(JObject data, string baseUrl)
        {
            Data = data;
            BaseUrl = baseUrl;
            foreach (JObject partition in data["Partitions"])
            {
                var tables = new Dictionary<string, Dictionary<string, JObject>>();
                foreach (JProperty table in ((JObject)partition["Tables"]).Properties())
                {
                    tables[table.Name] = new Dictionary<string, JObject>();
                    foreach (JObject row in table.Value)
                    {
                        Stamp(row, true);
                        tables[table.Name][(string)row["id"]] = row;
                    }
                }
                Partitions[PartitionKey((string)partition["ScopeId"], (string)partition["ClientId"])] = tables;
            }
            foreach (JObject blob in data["Blobs"])
                Blobs[(string)blob["Container"] + "/" + (string)blob["Name"]] = new Blob(System.Text.Encoding.UTF8.GetBytes((string)blob["Text"]), (string)blob["ContentType"]);
        }

        /// <summary>
        /// Reads JSON keeping date texts as they were written.
        /// </summary>
        public static JObject Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        public static async Task<JToken> ReadBody(HttpRequest request)
        {
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            try
            {
                using (var reader = new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None })
                    return JToken.Load(reader);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string PartitionKey(string scopeId, string clientId)
        {
            return scopeId + "/" + clientId;
        }

        /// <summary>
        /// The scope with this id that belongs to the token's tenant, or null.
        /// </summary>
        public JObject Scope(JObject token, string scopeId)
        {
            return Data["Scopes"].Cast<JObject>().FirstOrDefault(s => (string)s["ScopeId"] == scopeId && (string)s["TenantId"] == (string)token?["tid"]);
        }

        /// <summary>
        /// The tables of a scope and client of the token's tenant, or null.
        /// </summary>
        public Dictionary<string, Dictionary<string, JObject>> Partition(JObject token, string scopeId, string clientId)
        {
            if (Scope(token, scopeId) == null || !Data["Clients"].Any(c => (string)c["ScopeId"] == scopeId && (string)c["ClientId"] == clientId))
                return null;
            return Partitions.TryGetValue(PartitionKey(scopeId, clientId), out var tables) ? tables : null;
        }

        /// <summary>
        /// Sets new system properties: a version and an updatedAt that grow with every change (and createdAt on insert).
        /// </summary>
        public void Stamp(JObject row, bool created)
        {
            var now = DateTimeOffset.UtcNow;
            now = new DateTimeOffset(now.Ticks - now.Ticks % TimeSpan.TicksPerMillisecond, TimeSpan.Zero);
            if (now <= _lastStamp)
                now = _lastStamp.AddMilliseconds(1);
            _lastStamp = now;
            string text = now.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", System.Globalization.CultureInfo.InvariantCulture);
            var version = new byte[8];
            System.Buffers.Binary.BinaryPrimitives.WriteInt64BigEndian(version, ++_version);
            if (created)
            {
                row["createdAt"] = text;
                if (row["deleted"] == null)
                    row["deleted"] = false;
            }
            row["updatedAt"] = text;
            row["version"] = Convert.ToBase64String(version);
        }

        public static IResult Json(object value, int status = 200)
        {
            return Results.Content(value is JToken token ? token.ToString(Formatting.None) : JsonConvert.SerializeObject(value), "application/json", null, status);
        }

        public static IResult Error(int status, string message)
        {
            return Results.Content(message, "text/plain", null, status);
        }

        /// <summary>
        /// A link to a blob signed for reading ("r") or writing ("w") until the given time.
        /// </summary>
        public string BlobUri(string container, string name, string permission, TimeSpan lifetime)
        {
            long expiry = DateTimeOffset.UtcNow.Add(lifetime).ToUnixTimeSeconds();
            string path = string.Join("/", name.Split('/').Select(Uri.EscapeDataString));
            return $"{BaseUrl}/{container}/{path}?sp={permission}&se={expiry}&sig={Tokens.Sign($"{permission}|{container}/{name}|{expiry}", Key)}";
        }
    }

    public class Blob
    {
        public readonly byte[] Content;
        public readonly string ContentType;
        public readonly string ContentMd5;
        public readonly string ETag;
        public readonly DateTimeOffset LastModified = DateTimeOffset.UtcNow;

        public Blob(byte[] content, string contentType)
        {
            Content = content;
            ContentType = contentType;
            ContentMd5 = Convert.ToBase64String(MD5.HashData(content));
            ETag = "\"0x" + Convert.ToHexString(SHA1.HashData(content)).Substring(0, 15) + LastModified.Ticks.ToString("X") + "\"";
        }
    }
}
