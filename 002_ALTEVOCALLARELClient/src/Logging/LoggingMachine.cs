/*
 * Fans each log call out to the App Center, debug and string buffer loggers that the factory
 * builds, sending an entry only to sinks whose IsEnabled returns true. Application settings add
 * two filters for App Center: activity entries need LogActivities, and timed analytics need
 * LogCounters. The convenience overloads build a LogEntry and go through Log(ILogEntry), so they
 * are filtered the same way.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class LoggingMachine : IAnalyticLogger
    {
        private IAnalyticLogger _appCenterLogger { get; }
        private ILogger _debugLogger { get; }
        private IAnalyticLogger _stringBufferLogger { get; }

        private ILoggerFactory _loggerFactory { get; }
        /// <summary>
        /// Lazy, so settings are resolved on first use of Value rather than when the machine is
        /// constructed.
        /// </summary>
        readonly Lazy<IApplicationSettings> _settingsService;

        public LoggingMachine(ILoggerFactory loggerFactory,
             Lazy<IApplicationSettings> settingsService)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));

            // The three sinks are created once here and kept for the machine's lifetime, so App
            // Center's cached enabled flag stays as it was read at this point.
            _appCenterLogger = _loggerFactory.CreateAppCenterLogger();
            _debugLogger = _loggerFactory.CreateDebugLogger();
            _stringBufferLogger = loggerFactory.CreateStringBufferLogger();
        }

        /// <summary>
        /// Always true: the machine itself has nothing to disable and defers to each sink's own
        /// IsEnabled.
        /// </summary>
        public bool IsEnabled()
        {
            return true;
        }

        public void Log(ILogEntry logEntry)
        {
            if (_appCenterLogger.IsEnabled())
            {
                // Example: with App Center enabled and LogActivities false, an Activity entry is
                // dropped for App Center while an Event entry is still sent.
                if (logEntry.Type == LogType.Activity)
                {
                    if (_settingsService.Value.LogActivities)
                    {
                        _appCenterLogger.Log(logEntry);
                    }
                }
                else
                {
                    _appCenterLogger.Log(logEntry);
                }
            }

            if (_debugLogger.IsEnabled())
            {
                _debugLogger.Log(logEntry);
            }

            if (_stringBufferLogger.IsEnabled())
            {
                _stringBufferLogger.Log(logEntry);
            }
        }

        /// <summary>
        /// Analytic entries skip the debug logger, which only handles ILogEntry.
        /// </summary>
        public void Log(IAnalyticLogEntry analyticLogEntry)
        {
            if (_appCenterLogger.IsEnabled())
                _appCenterLogger.Log(analyticLogEntry);

            if (_stringBufferLogger.IsEnabled())
                _stringBufferLogger.Log(analyticLogEntry);
        }
        public DisposableList<IAnalyticTimedLogEntry> LogTimedAnalytic(string name, string message, IDictionary<string, string> properties = null)
        {
            DisposableList<IAnalyticTimedLogEntry> analyticsList = new DisposableList<IAnalyticTimedLogEntry>();

            // Settings are read only when App Center is enabled, because && stops at the first
            // false operand.
            if (_appCenterLogger.IsEnabled() && _settingsService.Value.LogCounters)
            {
                analyticsList.AddRange(_appCenterLogger.LogTimedAnalytic(name, message, properties));
            }

            if (_stringBufferLogger.IsEnabled())
            {
                analyticsList.AddRange(_stringBufferLogger.LogTimedAnalytic(name, message, properties));
            }

            return analyticsList;
        }


        /// <summary>
        /// Here LogCounters is read first, so Value is resolved even when App Center is disabled;
        /// when either check fails, the entry is left undisposed.
        /// </summary>
        public void Log(IAnalyticTimedLogEntry analyticTimedLogEntry)
        {
            if (_settingsService.Value.LogCounters && _appCenterLogger.IsEnabled() && analyticTimedLogEntry != null)
                analyticTimedLogEntry.Dispose();
        }

        public void Log(string name, string message, string details = null, string userMessage = null)
        {
            Log(new LogEntry(name, LogType.Event, LogLevel.Information, LogPriority.None, message, null, userMessage, details));
        }

        public void Log(string name, string message, LogType logType, LogLevel logLevel, LogPriority logPriority = LogPriority.Low)
        {
            Log(new LogEntry(name, logType, logLevel, logPriority, message, null, null, null));
        }

        public void Log(string name, string message, Exception e, LogPriority logPriority = LogPriority.High)
        {
            Log(new LogEntry(name, LogType.Event, LogLevel.Error, logPriority, message, e, null, null));
        }

        public void LogActivity(string name, string message, string details = null, LogLevel logLevel = LogLevel.Information)
        {
            Log(new LogEntry(name, LogType.Activity, logLevel, LogPriority.None, message, null, null, details));
        }
    }
}
