using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using CALLAREL.Servers;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Cloud.FileService.Shared.Dto;
using WELDAVIK.Discovery.Client;
using WELDAVIK.Discovery.Client.Exceptions;
using WELDAVIK.FileService.Client;
using WELDAVIK.FileService.Client.Services;
using WELDAVIK.Licensing.Client;
using Xunit;

namespace Servers.Tests
{
    /// <summary>
    /// Runs the stand-in servers on a free loopback port for all tests.
    /// </summary>
    public class ServersFixture : IAsyncLifetime
    {
        public string BaseUrl;
        private WebApplication _app;

        public async Task InitializeAsync()
        {
            // Port 0 picks an unused loopback port; it is freed again so the servers can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = $"http://127.0.0.1:{port}";
            _app = Program.Build(port);
            await _app.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await _app.DisposeAsync();
        }
    }

    /// <summary>
    /// Signs in as the seed's user the way the sign-in stand-in does: an unsigned JWT per audience.
    /// </summary>
    public class SignIn : IDelegateTokenProvider, IEnvironmentStorage, IFileServiceParamProvider
    {
        public const string ScopeId = "5c000000-0000-4000-8000-000000000001";
        public const string ClientId = "c7000000-0000-4000-8000-000000000001";

        public Task<string> GetAuthToken(string adAppId)
        {
            // aud is the requested app ID, so each audience gets its own token. exp is one hour
            // ahead, in Unix seconds.
            var payload = new JObject { ["oid"] = "0d000000-0000-4000-8000-000000000001", ["upn"] = "max.muster@contoso.example", ["tid"] = "7e000000-0000-4000-8000-000000000001", ["aud"] = adAppId, ["exp"] = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() };
            // The payload is Base64url-encoded, and the signature part after the final dot is
            // empty.
            return Task.FromResult("eyJhbGciOiJub25lIn0." + Tokens.Base64UrlEncode(Encoding.UTF8.GetBytes(payload.ToString())) + ".");
        }

        public Task<string> GetCurrEnvironment()
        {
            return Task.FromResult("<discovery-environment-id>");
        }

        public Task SetCurrEnvironment(string environmentId)
        {
            // Switching environment is not supported; any call throws.
            throw new NotSupportedException();
        }

        public FileServiceParameters GetParameters()
        {
            return new FileServiceParameters(ScopeId, ClientId);
        }
    }

    public class ServersTests : IClassFixture<ServersFixture>
    {
        private readonly ServersFixture _servers;

        public ServersTests(ServersFixture servers)
        {
            _servers = servers;
        }

        private DiscoveryServiceClient Discovery(SignIn signIn)
        {
            return new DiscoveryServiceClient(_servers.BaseUrl + "/discovery", "00000000-0000-0000-0000-000000000000", signIn, signIn, null, new RestClient());
        }

        [Fact]
        public async Task DiscoveryHandsOutTheLoopbackUrlsOfTheEnvironment()
        {
            var discovery = Discovery(new SignIn());

            var backend = await discovery.GetApplicationAsync("ALTEVO.Cloud.CALLAREL.Planning.MobileBackend");

            // Discovery answers with the loopback base URL, so clients built from it reach these
            // servers.
            Assert.Equal(_servers.BaseUrl, backend.URL);
            Assert.Equal("<discovery-environment-id>", backend.EnvironmentId);
            Assert.Equal("00000000-0000-0000-0000-000000000001", backend.ApplicationADId);
            // An unknown application name throws rather than returning null.
            await Assert.ThrowsAsync<DiscoveryServiceClientException>(() => discovery.GetApplicationAsync("ALTEVO.Unknown"));
        }

        [Fact]
        public async Task LicensingListsTheScopesAndClientsOfTheUser()
        {
            var signIn = new SignIn();
            var licensing = new LicenseServiceClient(Discovery(signIn), signIn, null, new RestClient());

            // Assert.Single fails unless there is exactly one scope and exactly one client.
            var scope = Assert.Single(await licensing.GetScopesAsync());
            var client = Assert.Single(await licensing.GetClientsAsync(scope.ScopeId));

            Assert.Equal(SignIn.ScopeId, scope.ScopeId);
            Assert.Equal(SignIn.ClientId, client.ClientId);
        }

        [Fact]
        public async Task FileServiceStoresUploadsAndValidatesHashes()
        {
            var signIn = new SignIn();
            var files = new FileServiceClient(Discovery(signIn), signIn, new RestClient(), signIn);
            var content = Encoding.UTF8.GetBytes("photo of the pump");
            // The path has nested folders and a space in the file name.
            string path = "d1000000/d2000000/pump photo.jpg";

            await files.UploadFileAsync(path, new MemoryStream(content));
            var downloaded = new MemoryStream();
            await (await files.DownloadFileAsync(path)).CopyToAsync(downloaded);
            // ContentMd5 is the Base64 of the raw 16-byte MD5 digest, not hex.
            string md5 = Convert.ToBase64String(MD5.HashData(content));
            var hashes = await files.ValidateFileHashesAsync(new List<FileHashInDto>
            {
                new FileHashInDto { FileName = path, ContentMd5 = md5 },
                new FileHashInDto { FileName = "templates/signature.html", ContentMd5 = md5 },
                new FileHashInDto { FileName = "missing.jpg", ContentMd5 = md5 }
            });

            Assert.Equal(content, downloaded.ToArray());
            // The uploaded file matches its hash and is left out; the other two are returned in
            // the order they were sent.
            Assert.Equal(new[] { "templates/signature.html", "missing.jpg" }, hashes.Select(h => h.FileName));
            // The missing file's error carries the BlobNotFound code.
            Assert.Contains("x-ms-error-code: BlobNotFound", hashes[1].Error);
            await Assert.ThrowsAsync<FileNotExistsException>(() => files.DownloadFileAsync("missing.jpg"));
        }
    }
}
