/*
 * Sends log entries to App Center: entries that carry an exception go to Crashes.TrackError, and
 * every other entry goes to Analytics.TrackEvent. Each entry becomes a string dictionary of its
 * own fields, plus environment values read from the current environment at call time, such as
 * user, scope, client, tenant and session. A pipe-separated message is split so its first part
 * becomes Message and the later parts become numbered properties. Timed analytics are returned as
 * a single App Center entry wrapped in a list for the caller to end.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class AppCenterLogger : IAnalyticLogger
    {
        /// <summary>
        /// Read once in the constructor, so later changes to App Center's enabled state are not
        /// seen by IsEnabled.
        /// </summary>
        private bool _appCenterAnalyticsEnabled;

        private readonly IConnectivity _connectivity;
        private readonly ILocalEnvironmentService _localEnvironmentService;

        public AppCenterLogger(IConnectivity connectivity, ILocalEnvironmentService localEnvironmentService)
        {
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _localEnvironmentService = localEnvironmentService ?? throw new ArgumentNullException(nameof(localEnvironmentService));

            // Blocks the calling thread until App Center answers whether analytics is enabled.
            _appCenterAnalyticsEnabled = Analytics.IsEnabledAsync().ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public bool IsEnabled()
        {
            return _appCenterAnalyticsEnabled;
        }

        /// <summary>
        /// Built fresh on each call, so a change of current environment or session shows up in the
        /// next event. Missing parts become empty strings, and Timestamp is the call time in the
        /// 'u' sortable pattern.
        /// </summary>
        private Dictionary<string, string> _GetEnvironmentProperties()
        {
            return new Dictionary<string, string>
            {
                { "User", _localEnvironmentService.CurrentEnvironment?.UserId ?? string.Empty },
                { "ScopeId", _localEnvironmentService.CurrentEnvironment?.Scope?.Id ?? string.Empty },
                { "ClientId", _localEnvironmentService.CurrentEnvironment?.Client?.Id ?? string.Empty },
                { "EnvironmentId", "00000000-0000-0000-0000-000000000000" },
                { "TenantId", _localEnvironmentService.CurrentEnvironment?.TenantId ?? string.Empty },
                { "SessionId", AppConstants.SessionId ?? string.Empty },
                { "Timestamp", DateTimeOffset.Now.ToString("u") },
            };
        }

        public void Log(ILogEntry loggedEvent)
        {
            if (loggedEvent == null)
                return;

            // Example: Message 'Upload failed|file.txt|retry 2' yields Message 'Upload failed',
            // Message_1 'file.txt' and Message_2 'retry 2'. A null Message gives an empty Message
            // and no numbered keys.
            var eventMessages = loggedEvent.Message?.Split('|');
            var eventProperties = new Dictionary<string, string>
            {
                { "LogType", $"{loggedEvent.Type}" },
                { "LogLevel", $"{loggedEvent.Level}" },
                { "Priority", $"{loggedEvent.Priority}" },
                { "Message", eventMessages?[0] ?? string.Empty },
                { "UserMessage", loggedEvent.UserMessage ?? string.Empty },
                { "Details", loggedEvent.Details ?? string.Empty }
            };
            // Environment values are merged after the entry's own fields.
            eventProperties.AddRangeNewOnly(_GetEnvironmentProperties());

            if (loggedEvent.Exception != null)
            {
                eventProperties.Add("ErrorType", loggedEvent.Exception.GetType().FullName);
                for (int j = 1; j < (eventMessages?.Length ?? 0); ++j)
                    eventProperties.Add($"Message_{j}", eventMessages?[j]);

                // Exception entries bypass the connectivity filter below, so they are passed to
                // crash reporting even when offline.
                Crashes.TrackError(loggedEvent.Exception, eventProperties);
            }
            else
            {
                for (int j = 1; j < (eventMessages?.Length ?? 0); ++j)
                    eventProperties.Add($"Message_{j}", eventMessages?[j]);

                // When there is no internet, or only constrained internet, events below Warning
                // are dropped instead of queued. Warning, Error and Critical events are still passed
                // to App Center.
                if (_connectivity.NetworkAccess != NetworkAccess.Internet && _connectivity.NetworkAccess != NetworkAccess.ConstrainedInternet)
                {
                    if (loggedEvent.Level != LogLevel.Warning && loggedEvent.Level != LogLevel.Error && loggedEvent.Level != LogLevel.Critical)
                        return;
                }
                // A null Name falls back to the level text, so an unnamed Warning entry is tracked
                // as event Warning.
                Analytics.TrackEvent(loggedEvent.Name ?? $"{loggedEvent.Level}", eventProperties);
            }
        }

        /// <summary>
        /// An entry with a Properties dictionary becomes one analytics event; a null entry is
        /// ignored.
        /// </summary>
        public void Log(IAnalyticLogEntry analyticLogEntry)
        {
            if (analyticLogEntry != null)
            {
                var eventProperties = new Dictionary<string, string>();
                var defaultProperties = new Dictionary<string, string>
                {
                    {"LogType", $"{LogType.Event}"},
                    {"LogLevel", $"{LogLevel.Information}"},
                    {"Priority", $"{LogPriority.None}"},
                    {"Message", string.Empty},
                    {"UserMessage", string.Empty},
                    {"Details", string.Empty}
                };

                // Caller properties are merged first, then defaults describing an Information
                // Event with priority None, then environment values.
                eventProperties.AddRangeNewOnly(analyticLogEntry.Properties);
                eventProperties.AddRangeNewOnly(defaultProperties);
                eventProperties.AddRangeNewOnly(_GetEnvironmentProperties());
                Analytics.TrackEvent(analyticLogEntry.Name, eventProperties);
            }
        }

        /// <summary>
        /// Environment values form the base and caller properties are merged into them; the
        /// returned list holds a single App Center timed entry.
        /// </summary>
        public DisposableList<IAnalyticTimedLogEntry> LogTimedAnalytic(string name, string message = null, IDictionary<string, string> properties = null)
        {
            var environmentProperties = _GetEnvironmentProperties();
            if (properties != null)
                environmentProperties.AddRangeNewOnly(properties);

            var analyticsList = new DisposableList<IAnalyticTimedLogEntry>
            {
                new AppCenterAnalyticTimedLogEntry(name, message, environmentProperties)
            };

            return analyticsList;
        }

        /// <summary>
        /// Ending a timed entry means disposing it; null is ignored.
        /// </summary>
        public void Log(IAnalyticTimedLogEntry analyticTimedLogEntry)
        {
            if (analyticTimedLogEntry != null)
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

        /// <summary>
        /// Entries logged through this overload carry the exception, so they take the
        /// crash-reporting path of Log(ILogEntry).
        /// </summary>
        public void Log(string name, string message, Exception e, LogPriority logPriority = LogPriority.High)
        {
            Log(new LogEntry(name, LogType.Event, LogLevel.Error, logPriority, message, e, null, null));
        }

        /// <summary>
        /// LoggingMachine filters Activity-type entries against the LogActivities setting before
        /// they reach this logger.
        /// </summary>
        public void LogActivity(string name, string message, string details = null, LogLevel logLevel = LogLevel.Information)
        {
            Log(new LogEntry(name, LogType.Activity, logLevel, LogPriority.None, message, null, null, details));
        }
    }
}
