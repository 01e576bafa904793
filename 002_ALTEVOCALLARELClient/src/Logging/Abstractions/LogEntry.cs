using System;

namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    /// <summary>
    /// Data structure to hold logging entry data
    /// </summary>
    public class LogEntry : ILogEntry
    {
        /// <summary>
        /// Priority
        /// </summary>
        public LogPriority Priority { get; }
        /// <summary>
        /// Level
        /// </summary>
        public LogLevel Level { get; }
        /// <summary>
        /// Type
        /// </summary>
        public LogType Type { get; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Log message
        /// </summary>
        public string Message { get; }
        /// <summary>
        /// Log details message
        /// </summary>
        public string Details { get; }
        /// <summary>
        /// Optional user friendly message
        /// </summary>
        public string UserMessage { get; }
        /// <summary>
        /// Optional associated exception
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the logger.</param>
        /// <param name="logType"><see cref="LogType"/>.</param>
        /// <param name="level"><see cref="LogLevel"/>.</param>
        /// <param name="priority"><see cref="LogPriority"/>.</param>
        /// <param name="message">The message</param>
        /// <param name="exception"><see cref="Exception"/>.</param>
        /// <param name="userMessage">A user friendly message</param>
        /// <param name="details">Log message details</param>
        public LogEntry(string name, LogType logType, LogLevel level, LogPriority priority, string message, Exception exception = null, string userMessage = null, string details = null)
        {
            // Both the name and the message are required; an empty string is rejected like null,
            // with ArgumentNullException in both cases. Exception, user message and details may
            // stay null.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name), "Is null or empty");

            if (string.IsNullOrEmpty(message))
                throw new ArgumentNullException(nameof(message), "Is null or empty");

            // All properties are get-only, so an entry cannot change after construction. Callers
            // that need a different level or message must create a new entry.
            Name = name;
            Type = logType;
            Level = level;
            Priority = priority;
            Message = message;
            Exception = exception;
            UserMessage = userMessage;
            Details = details;
        }
    }
}
