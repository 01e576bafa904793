using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using Xunit;

namespace Libraries.Tests
{
    public class RestClientResultTests
    {
        private readonly RestClient _client = new RestClient();

        [Fact]
        public async Task SuccessReadsJsonBodyIntoValue()
        {
            using var server = new Loopback { Body = "{\"a\":1,\"b\":2}" };
            var result = await _client.HttpGetAsync<Dictionary<string, int>>(server.Url + "items");

            Assert.True(result.IsSuccess);
            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal(server.Url + "items", result.Url);
            Assert.Equal(2, result.Value["b"]);
            Assert.Null(result.ServerErrorMessage);
        }

        [Theory]
        [InlineData("\"https://blob.example/c/f.zip\"")]
        [InlineData("https://blob.example/c/f.zip")]
        public async Task StringValueAcceptsJsonLiteralOrPlainText(string body)
        {
            using var server = new Loopback { Body = body };
            var result = await _client.HttpGetAsync<string>(server.Url);

            Assert.Equal("https://blob.example/c/f.zip", result.Value);
        }

        [Fact]
        public async Task ErrorStatusKeepsServerBodyAndNoValue()
        {
            using var server = new Loopback { Status = 403, Body = "The specified blob does not exist.", ContentType = "text/plain" };
            var result = await _client.HttpGetAsync<string>(server.Url);

            Assert.False(result.IsSuccess);
            Assert.Equal(HttpStatusCode.Forbidden, result.StatusCode);
            Assert.Equal("The specified blob does not exist.", result.ServerErrorMessage);
            Assert.Equal("Forbidden", result.ErrorMessage);
            Assert.Null(result.Value);
        }

        [Fact]
        public async Task EmptyBodyIsSuccessWithDefaultValueAndNoTokenNoAuthorization()
        {
            using var server = new Loopback();
            var result = await _client.HttpGetAsync<List<string>>(server.Url);

            Assert.True(result.IsSuccess);
            Assert.Null(result.Value);
            Assert.Null(server.RequestHeaders["Authorization"]);
        }

        [Fact]
        public async Task UnreachableServerIsFailureWithoutStatus()
        {
            var result = await _client.HttpGetAsync<string>($"http://127.0.0.1:{Loopback.FreePort()}/");

            Assert.False(result.IsSuccess);
            Assert.Equal((HttpStatusCode)0, result.StatusCode);
            Assert.False(string.IsNullOrEmpty(result.ErrorMessage));
        }

        [Fact]
        public async Task UnreadableJsonIsFailure()
        {
            using var server = new Loopback { Body = "{not json" };
            var result = await _client.HttpGetAsync<Dictionary<string, int>>(server.Url);

            Assert.False(result.IsSuccess);
            Assert.False(string.IsNullOrEmpty(result.ErrorMessage));
        }
    }

    public class RestClientRequestTests
    {
        private readonly RestClient _client = new RestClient();

        [Fact]
        public async Task TokenGoesAsBearerWithJsonBodyAndExtraHeaders()
        {
            using var server = new Loopback();
            var headers = new HttpHeaders { new KeyValuePair<string, string>("ScopeID", "s1") };
            await _client.HttpPostAsync<object>(server.Url, "[\"x\"]", "tok", headers);

            Assert.Equal("POST", server.Method);
            Assert.Equal("Bearer tok", server.RequestHeaders["Authorization"]);
            Assert.Equal("s1", server.RequestHeaders["ScopeID"]);
            Assert.StartsWith("application/json", server.RequestHeaders["Content-Type"]);
            Assert.Equal("[\"x\"]", server.RequestBody);
        }

        [Fact]
        public async Task DeleteCarriesItsBody()
        {
            using var server = new Loopback();
            await _client.HttpDeleteAsync<object>(server.Url, "{\"deviceId\":\"d\"}", "tok");

            Assert.Equal("DELETE", server.Method);
            Assert.Equal("{\"deviceId\":\"d\"}", server.RequestBody);
        }

        [Fact]
        public async Task BlobPutSendsStreamWithContentTypeAndBlockBlob()
        {
            using var server = new Loopback { Status = 201 };
            var response = await _client.HttpPutAzureBlobStorageStreamAsync(server.Url + "c/f.zip?sig=x", new MemoryStream(Encoding.UTF8.GetBytes("zipdata")), "application/zip");

            Assert.True(response.IsSuccess);
            Assert.Equal("PUT", server.Method);
            Assert.Equal("application/zip", server.RequestHeaders["Content-Type"]);
            Assert.Equal("BlockBlob", server.RequestHeaders["x-ms-blob-type"]);
            Assert.Equal("zipdata", server.RequestBody);
        }

        [Fact]
        public async Task StreamGetReturnsTheBytes()
        {
            using var server = new Loopback { Body = "file bytes", ContentType = "application/octet-stream" };
            var result = await _client.HttpGetStreamAsync(server.Url);

            Assert.True(result.IsSuccess);
            Assert.Equal("file bytes", new StreamReader(result.Value).ReadToEnd());
        }
    }
}
