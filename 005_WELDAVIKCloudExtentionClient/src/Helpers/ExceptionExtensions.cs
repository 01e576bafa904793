using System;
using System.Text;

namespace WELDAVIK.Cloud.Extention.Client.Helpers
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Type, message and stack trace of the exception and each inner exception, outermost first.
        /// Reads no ToString, so exceptions may override ToString with this.
        /// </summary>
        public static string ToStringGenerator(this Exception exception, string header = null)
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(header))
            {
                builder.AppendLine(header);
            }
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current != exception)
                {
                    builder.Append(" ---> ");
                }
                builder.AppendLine($"{current.GetType().FullName}: {current.Message}");
                if (current.StackTrace != null)
                {
                    builder.AppendLine(current.StackTrace);
                }
            }
            return builder.ToString();
        }
    }
}
