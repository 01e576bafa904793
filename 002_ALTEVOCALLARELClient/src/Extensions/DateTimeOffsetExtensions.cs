/*
 * Truncates, rounds, measures and formats DateTimeOffset values; the nullable overloads pass null
 * or 'empty' values through untouched. Empty means null or the minimum or maximum value, and the
 * nullable checks compare only the date, so any time on either edge day counts. Truncation and
 * rounding work on the local clock ticks (dt.Ticks) and keep the original offset. Round turns
 * every resolution into an interval length and hands it to _Round.
 */
using System;
using System.Globalization;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool IsNullOrEmpty(this DateTimeOffset? dt) => dt == null || dt?.Date == DateTimeOffset.MinValue.Date || dt?.Date == DateTimeOffset.MaxValue.Date;

        public static bool IsNullOrEmpty(this DateTimeOffset dt) => dt == DateTimeOffset.MinValue || dt == DateTimeOffset.MaxValue;

        /// <summary>
        /// Year, Month and Day rebuild the value from its parts; finer resolutions subtract the
        /// tick remainder, so 10:37:45.6 at Second becomes 10:37:45.0. An undefined enum value
        /// throws ArgumentException.
        /// </summary>
        public static DateTimeOffset Floor(this DateTimeOffset dt, DateTimeResolution dateTimeResolution = DateTimeResolution.Second)
        {
            switch (dateTimeResolution)
            {
                case DateTimeResolution.Year:
                    return new DateTimeOffset(dt.Year, 1, 1, 0, 0, 0, 0, dt.Offset);
                case DateTimeResolution.Month:
                    return new DateTimeOffset(dt.Year, dt.Month, 1, 0, 0, 0, dt.Offset);
                case DateTimeResolution.Day:
                    return new DateTimeOffset(dt.Year, dt.Month, dt.Day, 0, 0, 0, dt.Offset);
                case DateTimeResolution.Hour:
                    return dt.AddTicks(-(dt.Ticks % TimeSpan.TicksPerHour));
                case DateTimeResolution.Minute:
                    return dt.AddTicks(-(dt.Ticks % TimeSpan.TicksPerMinute));
                case DateTimeResolution.Second:
                    return dt.AddTicks(-(dt.Ticks % TimeSpan.TicksPerSecond));
                case DateTimeResolution.Millisecond:
                    return dt.AddTicks(-(dt.Ticks % TimeSpan.TicksPerMillisecond));
                case DateTimeResolution.Tick:
                    return dt.AddTicks(0);
                default:
                    throw new ArgumentException("dateTimeResolution");
            }
        }

        public static DateTimeOffset? Floor(this DateTimeOffset? dt, DateTimeResolution dateTimeResolution = DateTimeResolution.Second)
        {
            // Null and edge-day values are returned unchanged, so callers can floor a nullable
            // without checking it first.
            if (dt.IsNullOrEmpty())
            {
                return dt;
            }

            return dt.Value.Floor(dateTimeResolution);
        }

        public static DateTimeOffset Round(this DateTimeOffset dt, DateTimeResolution dateTimeResolution = DateTimeResolution.Second)
        {
            switch (dateTimeResolution)
            {
                case DateTimeResolution.Year:
                    // The interval is the length of dt's own year, 365 or 366 days; Month likewise
                    // uses the day count of dt's month.
                    return dt._Round(_GetTimeSpanOfYear(dt.Year));
                case DateTimeResolution.Month:
                    int days = DateTime.DaysInMonth(dt.Year, dt.Month);
                    TimeSpan dateTimeSpan = new TimeSpan(days, 0, 0, 0);
                    return dt._Round(dateTimeSpan);
                case DateTimeResolution.Day:
                    return dt._Round(new TimeSpan(1, 0, 0, 0));
                case DateTimeResolution.Hour:
                    return dt._Round(new TimeSpan(1, 0, 0));
                case DateTimeResolution.Minute:
                    return dt._Round(new TimeSpan(0, 1, 0));
                case DateTimeResolution.Second:
                    return dt._Round(new TimeSpan(0, 0, 1));
                case DateTimeResolution.Millisecond:
                    return dt._Round(new TimeSpan(0, 0, 0, 0, 1));
                case DateTimeResolution.Tick:
                    return dt._Round(new TimeSpan(1));
                default:
                    throw new ArgumentException("dateTimeResolution");
            }
        }

        public static DateTimeOffset? Round(this DateTimeOffset? dt, DateTimeResolution dateTimeResolution = DateTimeResolution.Second)
        {
            if (dt.IsNullOrEmpty())
            {
                return dt;
            }

            return dt.Value.Round(dateTimeResolution);
        }

        /// <summary>
        /// Half is the interval halved and rounded up. Adding it, taking the remainder and
        /// subtracting gives the nearest multiple of the interval counted from tick zero. With one
        /// second (10,000,000 ticks, half 5,000,000), 45.6 s gives (6,000,000 + 5,000,000) %
        /// 10,000,000 = 1,000,000. That adds 4,000,000 and lands on 46.0; 45.4 lands on 45.0, and
        /// exactly 45.5 rounds up to 46.0.
        /// </summary>
        private static DateTimeOffset _Round(this DateTimeOffset dt, TimeSpan interval)
        {
            var halfIntervalTicks = ((interval.Ticks + 1) >> 1);
            return dt.AddTicks(halfIntervalTicks - ((dt.Ticks + halfIntervalTicks) % interval.Ticks));
        }

        private static TimeSpan _GetTimeSpanOfYear(int year)
        {
            DateTime startDate = new DateTime(year, 1, 1);
            DateTime endDate = new DateTime(year, 12, 31);

            // December 31 minus January 1 is 364 or 365 days; the added day makes it the full year
            // length.
            return endDate - startDate + TimeSpan.FromDays(1);
        }

        private static DateTimeOffset Ceiling(this DateTimeOffset dt, TimeSpan interval)
        {
            var overflow = dt.Ticks % interval.Ticks;
            return overflow == 0 ? dt : dt.AddTicks(interval.Ticks - overflow);
        }

        public static DateTimeOffset? WithDate(this DateTimeOffset dt, DateTimeOffset newDate)
        {
            // Date and offset come from newDate and the time of day from dt, down to the
            // millisecond, so sub-millisecond ticks of dt are dropped. The wall-clock time is
            // kept, not the instant.
            return new DateTimeOffset(newDate.Year, newDate.Month, newDate.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, newDate.Offset);
        }

        public static double HoursTo(this DateTimeOffset? start, DateTimeOffset? end)
        {
            // A missing or empty value on either side yields 0 rather than an exception.
            if (start.IsNullOrEmpty() || end.IsNullOrEmpty())
            {
                return 0;
            }

            return start.Value.HoursTo(end.Value);
        }

        /// <summary>
        /// Negative when end precedes start.
        /// </summary>
        public static double HoursTo(this DateTimeOffset start, DateTimeOffset end) => (end - start).TotalHours;


        /// <summary>
        /// theDate.Date is a DateTime of unspecified kind, and converting it gives the device's
        /// local offset for that date, not theDate's offset.
        /// </summary>
        public static DateTimeOffset StartOfDay(this DateTimeOffset theDate) => theDate.Date;

        /// <summary>
        /// One tick before the next midnight, e.g. 23:59:59.9999999.
        /// </summary>
        public static DateTimeOffset EndOfDay(this DateTimeOffset theDate) => theDate.Date.AddDays(1).AddTicks(-1);

        public static string ToFormattedString(this DateTimeOffset theDate, string format = "", CultureInfo cultureInfo = null)
        {
            try
            {
                // A null culture means the current culture.
                return theDate.ToString(format, cultureInfo);
            }
            catch (Exception)
            {
                // When formatting throws, the format text itself is returned in place of the
                // value.
                return format;
            }
        }

        /// <summary>
        /// Keeps the calendar date as seen in theDate's own offset and sets midnight at UTC.
        /// </summary>
        public static DateTimeOffset WithZeroTimeAndOffset(this DateTimeOffset theDate) => new DateTimeOffset(theDate.Year, theDate.Month, theDate.Day, 0, 0, 0, TimeSpan.Zero);

    }
}
