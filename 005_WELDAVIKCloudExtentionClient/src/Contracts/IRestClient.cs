using WELDAVIK.Cloud.Extention.Client.RestClient;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace WELDAVIK.Cloud.Extention.Client.Contracts
{
    public interface IRestClient
    {
        /// <summary>
        /// When the token is null, the request is sent without one.
        /// </summary>
        Task<HttpResponseResult<T>> HttpPostAsync<T>(string uri, string body, string token = null, HttpHeaders extraHeaders = null);

        Task<HttpResponseResult<T>> HttpGetAsync<T>(string uri, string token = null, HttpHeaders extraHeaders = null);

        Task<HttpResponseResult<T>> HttpDeleteAsync<T>(string uri, string token = null, HttpHeaders extraHeaders = null);

        Task<HttpResponseResult<T>> HttpDeleteAsync<T>(string uri, string body, string token = null, HttpHeaders extraHeaders = null);

        Task<HttpResponseResult<T>> HttpPatchAsync<T>(string uri, string body, string token = null, HttpHeaders extraHeaders = null);
        
        /// <summary>
        /// Has no token parameter; any credentials must travel in the URI or the extra headers.
        /// </summary>
        Task<HttpResponseResult<Stream>> HttpGetStreamAsync(string uri, HttpHeaders extraHeaders = null);
        
        Task<HttpResponse> HttpPutStreamAsync(string uri, Stream stream, HttpHeaders extraHeaders = null);
        
        /// <summary>
        /// Takes prepared content so the caller controls its headers and encoding.
        /// </summary>
        Task<HttpResponse> HttpPutStreamAsync(string uri, HttpContent httpContent, HttpHeaders extraHeaders = null);
        
        /// <summary>
        /// Special http put method for azure blob storage special shared access signature urls.
        /// </summary>
        /// <param name="sasUri">The signed uri.</param>
        /// <param name="stream">The data stream.</param>
        /// <param name="contentType">Mime type of the file(optional).</param>
        /// <returns>Returns the http response.</returns>
        Task<HttpResponse> HttpPutAzureBlobStorageStreamAsync(string sasUri, Stream stream, string contentType);
    }
}
