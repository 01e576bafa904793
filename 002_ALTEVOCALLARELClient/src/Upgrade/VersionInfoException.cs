/*
 * Exception with three constructors; the one taking only an inner exception passes an empty
 * message.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class VersionInfoException : Exception
    {
        public VersionInfoException(string message) : base(message)
        {
        }

        public VersionInfoException(Exception innerException) : base("", innerException)
        {
        }

        public VersionInfoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
