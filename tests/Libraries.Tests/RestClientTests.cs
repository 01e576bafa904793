using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using Xunit;

namespace Libraries.Tests
{
    public class RestClientTests
    {
        private readonly RestClient _client = new RestClient();

        [Fact]
        public async Task ErrorStatusKeepsServerBodyAndNoValue()
        {
            using var server = new Loopback { Status = 403, Body = "The specified blob does not exist.", ContentType = "text/plain" };
            var result = await _client.HttpGetAsync<string>(server.Url);

            Assert.False(result.IsSuccess);
            Assert.Equal(HttpStatusCode.Forbidden, result.StatusCode);
            Assert.Equal("The specified blob does not exist.", result.ServerErrorMessage);
            // ErrorMessage carries the status name; the server's body goes to ServerErrorMessage.
            Assert.Equal("Forbidden", result.ErrorMessage);
            Assert.Null(result.Value);
        }

        [Fact]
        public async Task UnreachableServerIsFailureWithoutStatus()
        {
            // Nothing listens on a freshly freed port, so the connection fails and no status
            // arrives, leaving it 0.
            var result = await _client.HttpGetAsync<string>($"http://127.0.0.1:{Loopback.FreePort()}/");

            Assert.False(result.IsSuccess);
            Assert.Equal((HttpStatusCode)0, result.StatusCode);
            Assert.False(string.IsNullOrEmpty(result.ErrorMessage));
        }

        [Fact]
        public async Task UnreadableJsonIsFailure()
        {
            using var server = new Loopback { Body = "{not json" };
            // Status 200 with a body that isn't JSON must still count as a failure.
            var result = await _client.HttpGetAsync<Dictionary<string, int>>(server.Url);

            Assert.False(result.IsSuccess);
            Assert.False(string.IsNullOrEmpty(result.ErrorMessage));
        }
    }
}
