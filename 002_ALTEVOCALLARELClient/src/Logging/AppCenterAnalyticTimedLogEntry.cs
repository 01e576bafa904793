/*
 * Times an operation and reports it to App Center Analytics on disposal. The start time is taken
 * at construction, and the end time at disposal if it was not set earlier, so wrapping work in a
 * using block measures how long it ran. Disposal adds fixed fields and the duration to the
 * property map and sends the map as one event.
 */
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class AppCenterAnalyticTimedLogEntry : IAnalyticTimedLogEntry
    {
        #region Properties

        public string Name { get; protected set; }


        public string Message { get; protected set; }

        public IDictionary<string, string> Properties { get; protected set; }

        public DateTimeOffset? StartTime { get; set; }

        public DateTimeOffset? EndTime { get; set; }

        #endregion

        #region Constructor

        public AppCenterAnalyticTimedLogEntry(string name, string message, IDictionary<string, string> properties = null)
        {
            Name = name;
            Message = message;
            Properties = properties;
            StartTime = DateTimeOffset.Now;
        }

        #endregion

        #region Dispose
        protected void Dispose(bool disposing)
        {
            // Tracking happens only on the explicit Dispose path; a dictionary passed to the
            // constructor is modified in place.
            if (disposing)
            {
                if (Properties == null)
                    Properties = new Dictionary<string, string>();

                StartTime = StartTime ?? DateTimeOffset.Now;
                EndTime = EndTime ?? DateTimeOffset.Now;

                var startDateTime = $"---{StartTime:O}";
                var endDateTime = $"---{EndTime:O}";

                // Dictionary.Add rejects a key that is already present, so a supplied map must not
                // already hold any of these seven names.
                Properties.Add("Message", this.Message ?? string.Empty);
                Properties.Add("LogType", $"{Abstractions.LogType.Counter}");
                Properties.Add("LogLevel", $"{Abstractions.LogLevel.Information}");
                Properties.Add("Priority", $"{Abstractions.LogPriority.None}");
                Properties.Add("StartDt", startDateTime);
                Properties.Add("EndDt", endDateTime);
                // Example: a start of 10:00:00.000 and an end of 10:00:01.250 give a Duration of
                // 1250.
                Properties.Add("Duration", (EndTime.Value - StartTime.Value).TotalMilliseconds.ToString());

                // A null name falls back to the text of LogLevel.Information as the event name.
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(Name ?? $"{Abstractions.LogLevel.Information}", Properties);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
