/*
 * Adds settable, nullable start and end timestamps to an analytic log entry.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public interface IAnalyticTimedLogEntry : IAnalyticLogEntry
    {
        DateTimeOffset? StartTime { get; set; }
        DateTimeOffset? EndTime { get; set; }
    }
}
