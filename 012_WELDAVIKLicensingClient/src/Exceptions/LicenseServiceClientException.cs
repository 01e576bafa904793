/*
 * Exception raised by the licensing client for its own failures, such as a missing application,
 * token or service URI, or a failed HTTP call; its ToString output comes from a shared helper
 * extension.
 */
using WELDAVIK.Cloud.Extention.Client.Helpers;
using System;
using System.Runtime.Serialization;

namespace WELDAVIK.Licensing.Client.Exceptions
{
    [Serializable]
    public class LicenseServiceClientException : Exception
    {
        public LicenseServiceClientException() { }

        public LicenseServiceClientException(string message) : base(message) { }

        public LicenseServiceClientException(string message, Exception inner) : base(message, inner) { }

        protected LicenseServiceClientException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override string ToString()
        {
            return this.ToStringGenerator();
        }
    }
}
