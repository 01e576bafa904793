/*
 * Exception type for media service failures, carrying a message and inner cause.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class MediaServiceException : Exception
    {
        public MediaServiceException(string message, Exception inner) :
            base(message, inner)
        {
        }
    }
}
