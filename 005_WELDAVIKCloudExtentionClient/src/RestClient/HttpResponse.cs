using System.Net;

namespace WELDAVIK.Cloud.Extention.Client.RestClient
{
    /// <summary>
    /// Outcome of a request: ErrorMessage says why the call failed on this side (reason phrase or
    /// exception), ServerErrorMessage holds the body the server sent with an error status.
    /// </summary>
    public class HttpResponse
    {
        public HttpResponse(string url, string errorMessage, bool isSuccess, HttpHeaders headers)
        {
            Url = url;
            ErrorMessage = errorMessage;
            IsSuccess = isSuccess;
            Headers = headers;
        }

        public string Url { get; set; }

        public bool IsSuccess { get; set; }

        /// <summary>
        /// Zero when no response arrived.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        public string ErrorMessage { get; set; }

        public string ServerErrorMessage { get; set; }

        public HttpHeaders Headers { get; set; }
    }
}
