/*
 * Sends JSON, stream and blob requests through one shared HttpClient. Every public method funnels
 * into SendAsync, which attaches the bearer token and extra headers, and then into
 * ReadResultAsync, which copies the status and headers and reads the body. The public methods
 * differ only in HTTP method and content: a JSON body becomes UTF-8 application/json
 * StringContent, and a stream becomes StreamContent. On success a Stream result is buffered into a
 * MemoryStream. Any other result type is read as text, which becomes ServerErrorMessage on failure
 * or is parsed into Value on success.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WELDAVIK.Cloud.Extention.Client.Contracts;

namespace WELDAVIK.Cloud.Extention.Client.RestClient
{
    /// <summary>
    /// JSON over HttpClient. Failures never throw: a non-2xx status, a transport error or an
    /// unreadable body come back as a result with IsSuccess false.
    /// </summary>
    public class RestClient : IRestClient
    {
        private const string JsonContentType = "application/json";

        /// <summary>
        /// One static instance serves every call on every RestClient. Per-call headers go on each
        /// HttpRequestMessage rather than on DefaultRequestHeaders, so concurrent calls never share
        /// them.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        public Task<HttpResponseResult<T>> HttpPostAsync<T>(string uri, string body, string token = null, HttpHeaders extraHeaders = null)
        {
            return SendAsync<T>(HttpMethod.Post, uri, JsonContent(body), token, extraHeaders);
        }

        public Task<HttpResponseResult<T>> HttpGetAsync<T>(string uri, string token = null, HttpHeaders extraHeaders = null)
        {
            return SendAsync<T>(HttpMethod.Get, uri, null, token, extraHeaders);
        }

        public Task<HttpResponseResult<T>> HttpDeleteAsync<T>(string uri, string token = null, HttpHeaders extraHeaders = null)
        {
            return SendAsync<T>(HttpMethod.Delete, uri, null, token, extraHeaders);
        }

        public Task<HttpResponseResult<T>> HttpDeleteAsync<T>(string uri, string body, string token = null, HttpHeaders extraHeaders = null)
        {
            // This overload is the only DELETE that sends a JSON body.
            return SendAsync<T>(HttpMethod.Delete, uri, JsonContent(body), token, extraHeaders);
        }

        public Task<HttpResponseResult<T>> HttpPatchAsync<T>(string uri, string body, string token = null, HttpHeaders extraHeaders = null)
        {
            return SendAsync<T>(HttpMethod.Patch, uri, JsonContent(body), token, extraHeaders);
        }

        public Task<HttpResponseResult<Stream>> HttpGetStreamAsync(string uri, HttpHeaders extraHeaders = null)
        {
            // There is no token parameter, so a stream download carries only the extra headers.
            return SendAsync<Stream>(HttpMethod.Get, uri, null, null, extraHeaders);
        }

        public Task<HttpResponse> HttpPutStreamAsync(string uri, Stream stream, HttpHeaders extraHeaders = null)
        {
            return HttpPutStreamAsync(uri, new StreamContent(stream), extraHeaders);
        }

        public async Task<HttpResponse> HttpPutStreamAsync(string uri, HttpContent httpContent, HttpHeaders extraHeaders = null)
        {
            // Typed as object because callers only get an HttpResponse (status, headers and
            // errors). A successful body is still read and parsed, although Value is not exposed.
            return await SendAsync<object>(HttpMethod.Put, uri, httpContent, null, extraHeaders);
        }

        public Task<HttpResponse> HttpPutAzureBlobStorageStreamAsync(string sasUri, Stream stream, string contentType)
        {
            var content = new StreamContent(stream);
            if (!string.IsNullOrEmpty(contentType))
            {
                content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            }

            // A plain PUT to a SAS URL creates a blob only when the blob type is named.
            var headers = new HttpHeaders { new System.Collections.Generic.KeyValuePair<string, string>("x-ms-blob-type", "BlockBlob") };
            return HttpPutStreamAsync(sasUri, content, headers);
        }

        /// <summary>
        /// A null body gives no content at all, so the request has neither a body nor a
        /// Content-Type. An empty string still sends an empty body typed as JSON.
        /// </summary>
        private static HttpContent JsonContent(string body)
        {
            return body == null ? null : new StringContent(body, Encoding.UTF8, JsonContentType);
        }

        private static async Task<HttpResponseResult<T>> SendAsync<T>(HttpMethod method, string uri, HttpContent content, string token, HttpHeaders extraHeaders)
        {
            try
            {
                // Disposing the request also disposes its Content, and a StreamContent disposes
                // the stream it wraps.
                using (var request = new HttpRequestMessage(method, uri) { Content = content })
                {
                    if (!string.IsNullOrEmpty(token))
                    {
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    }
                    // TryAddWithoutValidation skips format checks. It returns false instead of
                    // throwing for content headers such as Content-Type, which are therefore
                    // dropped here.
                    foreach (var header in extraHeaders ?? new HttpHeaders())
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }

                    // The response is disposed as soon as ReadResultAsync returns. For that reason
                    // a stream body is copied out rather than handed to the caller.
                    using (var response = await _httpClient.SendAsync(request).ConfigureAwait(false))
                    {
                        return await ReadResultAsync<T>(uri, response).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                // Transport errors, timeouts, invalid URIs and JSON errors from ReadValue all end
                // here. StatusCode stays zero, Headers is empty, and ErrorMessage holds the
                // exception message.
                return new HttpResponseResult<T>(uri, e.Message, false, new HttpHeaders());
            }
        }

        private static async Task<HttpResponseResult<T>> ReadResultAsync<T>(string uri, HttpResponseMessage response)
        {
            var headers = new HttpHeaders();
            // Response and content headers are merged. Several values of one header are joined
            // with commas into a single entry.
            foreach (var header in response.Headers.Concat(response.Content.Headers))
            {
                headers.Add(new System.Collections.Generic.KeyValuePair<string, string>(header.Key, string.Join(",", header.Value)));
            }

            // IsSuccess mirrors IsSuccessStatusCode, which is true for 200 to 299. The reason
            // phrase is kept as ErrorMessage only when the status is outside that range.
            var result = new HttpResponseResult<T>(uri, response.IsSuccessStatusCode ? null : response.ReasonPhrase, response.IsSuccessStatusCode, headers)
            {
                StatusCode = response.StatusCode
            };

            // A failed stream request falls through to the text path below. Its body becomes
            // ServerErrorMessage and Value stays null.
            if (typeof(T) == typeof(Stream) && response.IsSuccessStatusCode)
            {
                var stream = new MemoryStream();
                await response.Content.CopyToAsync(stream).ConfigureAwait(false);
                // Rewound so the caller reads from the first byte.
                stream.Position = 0;
                result.Value = (T)(object)stream;
                return result;
            }

            string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                result.ServerErrorMessage = body;
            }
            else if (!string.IsNullOrWhiteSpace(body))
            {
                result.Value = ReadValue<T>(body);
            }

            return result;
        }

        /// <summary>
        /// A string result may come as a JSON string literal or as plain text.
        /// </summary>
        private static T ReadValue<T>(string body)
        {
            // The body abc is returned unchanged, while a body of abc inside double quotes goes to
            // JsonConvert and yields abc without the quotes.
            if (typeof(T) == typeof(string) && !body.TrimStart().StartsWith("\""))
            {
                return (T)(object)body;
            }

            return JsonConvert.DeserializeObject<T>(body);
        }
    }
}
