/*
 * General exception type for file service client errors, with the usual constructors and no extra
 * state; callers can catch it by type, and its text comes from the ToStringGenerator extension.
 */
using WELDAVIK.Cloud.Extention.Client.Helpers;
using System;
using System.Runtime.Serialization;

namespace WELDAVIK.FileService.Client.Services
{
    [Serializable]
    public class FileServiceClientException : Exception
    {
        public FileServiceClientException()
        {
        }

        public FileServiceClientException(string message) : base(message)
        {
        }

        public FileServiceClientException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Needed alongside [Serializable] so the exception can be rebuilt when deserialized.
        /// </summary>
        protected FileServiceClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override string ToString()
        {
            return this.ToStringGenerator();
        }
    }
}
