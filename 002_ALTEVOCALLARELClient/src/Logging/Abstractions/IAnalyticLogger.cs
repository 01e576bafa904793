/*
 * Extends ILogger with analytic overloads: log a prepared entry, a named message with optional
 * details, one with explicit type, level and priority, or an exception, plus activity logging and
 * timed analytics returned as a DisposableList.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public interface IAnalyticLogger : ILogger
    {
        void Log(IAnalyticLogEntry analyticLogEntry);
        void Log(string name, string message, string details = null, string userMessage = null);
        void Log(string name, string message, LogType logType, LogLevel logLevel, LogPriority logPriority = LogPriority.Low);
        /// <summary>
        /// Exceptions default to High priority, whereas the typed overload above defaults to Low.
        /// </summary>
        void Log(string name, string message, Exception e, LogPriority logPriority = LogPriority.High);
        void LogActivity(string name, string message, string details = null, LogLevel logLevel = LogLevel.Information);
        DisposableList<IAnalyticTimedLogEntry> LogTimedAnalytic(string name, string message = null, IDictionary<string, string> properties = null);
    }
}
