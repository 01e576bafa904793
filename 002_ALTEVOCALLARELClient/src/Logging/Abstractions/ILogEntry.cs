/*
 * Defines a read-only log entry: priority, level and type, then name, message, details, user
 * message and an exception.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public interface ILogEntry
    {
        LogPriority Priority { get; }
        LogLevel Level { get; }
        LogType Type { get; }
        string Name { get; }
        string Message { get; }
        string Details { get; }
        string UserMessage { get; }
        Exception Exception { get; }
    }
}
