using System;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// A closed time range [Start, End].
    /// </summary>
    public class DateTimeRange
    {
        public DateTimeRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }
        public DateTime End { get; }

        /// <summary>
        /// True when the ranges share at least one moment; touching ends count.
        /// </summary>
        public bool Intersects(DateTimeRange other) => Start <= other.End && other.Start <= End;
    }
}
