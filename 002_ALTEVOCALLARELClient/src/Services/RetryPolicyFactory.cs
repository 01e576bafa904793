/*
 * Builds Polly policies that retry failed async operations after a fixed delay, except for the
 * blob-missing 403 case.
 */
using WELDAVIK.Cloud.Extention.Client.RestClient;
using Polly;
using System;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class RetryPolicyFactory
    {
        public static IAsyncPolicy CreateRetryPolicy(int retryCount, TimeSpan retryDelay)
        {
            return Policy
                .Handle<Exception>(ExceptionPredicate)
                .WaitAndRetryAsync(retryCount, attempt => retryDelay);
        }

        private static bool ExceptionPredicate(Exception ex)
        {
            if (ex is HttpResponseResultException responseEx)
            {
                if (!string.IsNullOrEmpty(responseEx.ResponseResult?.ServerErrorMessage) &&
                    (int)responseEx.ResponseResult.StatusCode == 403 &&
                    responseEx.ResponseResult.ServerErrorMessage.Contains(@"The specified blob does not exist."))
                {
                    // All three conditions must hold; a 403 with any other message, or with no
                    // message, is retried.
                    return false;
                }
            }
            return true;
        }
    }
}
