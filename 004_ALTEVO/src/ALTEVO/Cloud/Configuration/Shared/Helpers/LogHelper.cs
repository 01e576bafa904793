/*
 * Formats an exception for logging and puts an optional caller message before the exception's full
 * text.
 */
using ALTEVO.Cloud.Configuration.Shared;
using ALTEVO.Cloud.Configuration.Shared.Models;
using System;

namespace ALTEVO.Cloud.Configuration.Shared.Helpers
{
    public class LogHelper
    {
        public static string GetExceptionMessage(Exception ex, string message = null)
        {
            // A null or empty message falls back to the exception text alone.
            if (!string.IsNullOrEmpty(message))
            {
                return $"{message} \nException: {ex}";
            }
            return ex.ToString();
        }
    }
}
