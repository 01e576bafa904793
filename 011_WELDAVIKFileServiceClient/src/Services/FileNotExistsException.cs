/*
 * Exception type that carries only a message and an optional inner exception, so callers tell it
 * apart by its type alone; its string form is produced by the ToStringGenerator extension.
 */
using WELDAVIK.Cloud.Extention.Client.Helpers;
using System;
using System.Runtime.Serialization;

namespace WELDAVIK.FileService.Client.Services
{
    [Serializable]
    public class FileNotExistsException : Exception
    {
        public FileNotExistsException()
        {
        }

        public FileNotExistsException(string message) : base(message)
        {
        }

        public FileNotExistsException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the serializable exception be rebuilt from SerializationInfo during
        /// deserialization.
        /// </summary>
        protected FileNotExistsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override string ToString()
        {
            return this.ToStringGenerator();
        }
    }
}
