using System;

namespace WELDAVIK.Cloud.Extention.Client.RestClient
{
    /// <summary>
    /// Carries a failed response's details as an inner exception of the clients' own exceptions.
    /// </summary>
    [Serializable]
    public class HttpResponseException : Exception
    {
        public HttpResponseException(HttpResponse response)
            : base($"{(int)response.StatusCode} {response.StatusCode} from {response.Url}: {response.ErrorMessage} {response.ServerErrorMessage}".TrimEnd())
        {
            ResponseResult = response;
        }

        public HttpResponse ResponseResult { get; }
    }

    /// <summary>
    /// The name the app's retry policy tests for.
    /// </summary>
    [Serializable]
    public class HttpResponseResultException : HttpResponseException
    {
        public HttpResponseResultException(HttpResponse response)
            : base(response)
        {
        }
    }
}
