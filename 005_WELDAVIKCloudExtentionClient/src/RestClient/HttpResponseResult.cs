namespace WELDAVIK.Cloud.Extention.Client.RestClient
{
    /// <summary>
    /// A response with the body read into Value; Value stays default when the call failed or the
    /// body was empty.
    /// </summary>
    public class HttpResponseResult<T> : HttpResponse
    {
        public HttpResponseResult(string url, string errorMessage, bool isSuccess, HttpHeaders headers)
            : base(url, errorMessage, isSuccess, headers)
        {
        }

        public T Value { get; set; }
    }
}
