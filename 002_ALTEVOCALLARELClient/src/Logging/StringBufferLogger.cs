/*
 * Buffers formatted log lines in memory and writes them to a per-day text file in the current
 * environment's local storage root. The list and its character count are static, so every instance
 * shares one buffer. A flush happens when the count passes BufferSize after an entry-based Log, or
 * when FlushBufferedLoggerEvent is published; CleanBufferedLoggerEvent empties the list. IsEnabled
 * gates the constructor's subscriptions, both entry-based Log overloads and Flush. StringLog is a
 * separate helper that writes its report to DeviceLog.txt in the temporary root folder, replacing
 * any earlier file.
 */
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class StringBufferLogger : IAnalyticLogger
    {
        /// <summary>
        /// Formatted with the flush time, so each local day gets its own file, with year, month and
        /// day joined by underscores.
        /// </summary>
        private const string LogFileName = "DeviceLog_{0:yyyy_MM_dd}.txt";
        /// <summary>
        /// Character threshold, compared against _logLenght after each entry-based Log.
        /// </summary>
        private const int BufferSize = 25000;

        private static List<String> _log = new List<string>();
        /// <summary>
        /// Characters added since the last successful flush; Clean empties the list but leaves this
        /// count as it is.
        /// </summary>
        private static int _logLenght = 0;

        private readonly IEventAggregator _eventAggregator;
        private readonly ILocalEnvironmentService _localEnvironmentService;


        public StringBufferLogger(
            ILocalEnvironmentService scopeService,
            IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _localEnvironmentService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));

            if (IsEnabled())
            {
                // Replaces the shared list, so lines buffered by an earlier instance are discarded
                // and a session header starts the new buffer.
                _log = new List<string>
                {
                    "\r\n------\r\n" + "Starting session SessionId: " + AppConstants.SessionId + "\r\n------\r\n"
                };

                // Prism takes an Action here, so the async lambda runs as fire-and-forget and the
                // publisher does not wait for the write.
                _eventAggregator.GetEvent<FlushBufferedLoggerEvent>().Subscribe(async () =>
                {
                    await Flush();
                });

                _eventAggregator.GetEvent<CleanBufferedLoggerEvent>().Subscribe(() =>
                {
                    Clean();
                });
            }
        }

        public bool IsEnabled()
        {
            return false;
        }

        public async void Log(ILogEntry loggedEvent)
        {
            if (!IsEnabled())
                return;

            var message = $"{DateTime.Now:O} | {loggedEvent.Type} | {loggedEvent.Level} | {loggedEvent.Priority} | "
                          + $" {loggedEvent.Name} | {loggedEvent.Message} |  {loggedEvent.Details} | {loggedEvent.UserMessage} | {loggedEvent.Exception}";

            _log.Add(message);
            _logLenght += message.Length;

            // Example: at 24950 buffered characters, a 100-character line brings the count to
            // 25050, which exceeds 25000 and triggers a flush.
            if (_logLenght > BufferSize)
                await Flush();
        }

        public async void Log(IAnalyticLogEntry analyticLogEntry)
        {
            if (!IsEnabled())
                return;

            var message = new StringBuilder();
            // One line for the event name, then one indented line per property; the count grows by
            // the builder's whole length, line breaks included.
            message.AppendLine($"{DateTimeOffset.Now:O} - Event: {analyticLogEntry.Name}");
            foreach (KeyValuePair<string, string> kv in analyticLogEntry.Properties)
                message.AppendLine($" - {kv.Key}: {kv.Value}");

            _log.Add(message.ToString());
            _logLenght += message.Length;

            if (_logLenght > BufferSize)
                await Flush();
        }

        /// <summary>
        /// Message and properties are not used; the entry is bound to this logger, so disposing it
        /// writes a duration line through the two-string Log overload.
        /// </summary>
        public DisposableList<IAnalyticTimedLogEntry> LogTimedAnalytic(string name, string message = null, IDictionary<string, string> properties = null)
        {
            return new DisposableList<IAnalyticTimedLogEntry>
            {
                new TimedLogEntry(name, this)
            };
        }


        public void Clean()
        {
            _log.Clear();
        }

        public async Task Flush()
        {
            if (!IsEnabled() || !_log.Any())
                return;

            // The snapshot is built before the environment check; with no current environment, the
            // buffer is kept for a later flush.
            var logToWrite = _GetLogAsync();
            if (_localEnvironmentService.CurrentEnvironment == null)
            {
                return;
            }
            try
            {
                var logfileFolder = await _localEnvironmentService.CurrentEnvironment.GetLocalStorageRootFolderAsync();
                var fileName = string.Format(LogFileName, DateTimeOffset.Now);

                await logToWrite.SaveToFile(fileName, logfileFolder, CreationCollisionOption.OpenIfExists);

                // The list and count are reset only after the save succeeds; any exception is
                // caught and ignored, leaving both as they were.
                _log.Clear();
                _logLenght = 0;
            }
            catch (Exception)
            {
            }
        }

        private static string _GetLogAsync()
        {
            var report = new StringBuilder();
            foreach (var reportLine in _log)
                report.AppendLine(reportLine);

            return report.ToString();
        }

        /// <summary>
        /// Appends directly, without the IsEnabled check or the BufferSize flush, and counts only
        /// the message's length toward _logLenght.
        /// </summary>
        public void Log(string name, string message, string details = null, string userMessage = null)
        {
            _log.Add($"{DateTime.Now:O} | {name} | {message} | {details} | {userMessage}");
            _logLenght += message.Length;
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

    public static class StringLog
    {
        private static string _logFileName = "DeviceLog.txt";

        public static List<string> Log
        {
            get
            {
                return new List<string>();
            }
        }

        public static async void PushLog()
        {
            var report = _GetReportAsync();
            var mFolder = new TempRootFolder();
            await report.SaveToFile(_logFileName, mFolder, CreationCollisionOption.ReplaceExisting);
        }

        private static string _GetReportAsync()
        {
            var report = new StringBuilder();
            foreach (var reportLine in Log)
                report.AppendLine(reportLine);

            return report.ToString();
        }
    }
}
