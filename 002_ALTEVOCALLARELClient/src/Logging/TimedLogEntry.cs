/*
 * A timed log entry that stamps StartTime on construction and, when disposed, reports its name,
 * start, end and duration to the logger it was given.
 */
using System;
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class TimedLogEntry : IAnalyticTimedLogEntry
    {
        private readonly IAnalyticLogger _logger;

        public TimedLogEntry(string name, IAnalyticLogger logger)
        {
            Name = name;
            StartTime = DateTimeOffset.Now;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public string Name { get; protected set; }

        public IDictionary<string, string> Properties { get; protected set; }
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? EndTime { get; set; }

        #region IDisposable Support

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Missing values are filled in before use, so an entry whose EndTime was never set
                // ends at disposal time.
                Properties ??= new Dictionary<string, string>();
                StartTime ??= DateTimeOffset.Now;
                EndTime ??= DateTimeOffset.Now;

                var start = $"{StartTime:O}";
                var end = $"{EndTime:O}";
                var time = ((DateTimeOffset)EndTime).Subtract((DateTimeOffset)StartTime).TotalMilliseconds;
                // Example: a duration of 2500 ms is written as '2 500', because the space in the
                // format is a literal separator.
                var message = $"{Name}, Start: {start}, End: {end}, Duration: {time:# ###} ms";
                // Goes through the logger's two-string Log, so each logger decides how the line is
                // stored.
                _logger.Log(Name, message);
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
