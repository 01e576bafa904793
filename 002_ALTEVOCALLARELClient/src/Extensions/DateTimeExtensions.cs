using System;
using System.Globalization;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The nullable form compares dates only, so any time on the first or last representable
        /// day counts as empty; the plain form needs exact equality.
        /// </summary>
        public static bool IsNullOrEmpty(this DateTime? dt) => dt == null || dt?.Date == DateTime.MinValue.Date || dt?.Date == DateTime.MaxValue.Date;

        public static bool IsNullOrEmpty(this DateTime dt) => dt == DateTime.MinValue || dt == DateTime.MaxValue;

        public static DateTime StartOfDay(this DateTime theDate) => theDate.Date;

        /// <summary>
        /// Last tick of the day, so day D gives D 23:59:59.9999999. Throws on the day of
        /// DateTime.MaxValue, because adding a day overflows.
        /// </summary>
        public static DateTime EndOfDay(this DateTime theDate) => theDate.Date.AddDays(1).AddTicks(-1);

        public static DateTime FirstDayOfMonth(this DateTime value) => new DateTime(value.Year, value.Month, 1);

        public static DateTime LastDayOfMonth(this DateTime value) => new DateTime(value.Year, value.Month, value.DaysInMonth());

        public static int DaysInMonth(this DateTime value) => DateTime.DaysInMonth(value.Year, value.Month);

        /// <summary>
        /// If the format is rejected, this returns the format text itself instead of throwing. A
        /// null culture uses the current culture.
        /// </summary>
        public static string ToFormattedString(this DateTime theDate, string format = "", CultureInfo cultureInfo = null)
        {
            try
            {
                return theDate.ToString(format, cultureInfo);
            }
            catch
            {
                return format;
            }
        }

        public static DateTimeOffset ToDateTimeOffset(this DateTime dt, TimeSpan offset)
        {
            if(dt == DateTime.MinValue)  // zero DateTimeOffset is 01/01/1 12:00:00 AM +00:00 and non zero dt is so big that when add offset it goes beyond DateTimeOffset.MaxValue. So return DateTimeOffset.MinValue
            {
                return DateTimeOffset.MinValue;
            }

            // Keeps the clock reading and attaches the offset without conversion. The constructor
            // throws if the offset is not whole minutes or is outside ±14 hours.
            return new DateTimeOffset(dt.Ticks, offset);
        }

        /// <summary>
        /// The time of day on the given date, with the local offset of that date.
        /// </summary>
        public static DateTimeOffset? ToCurrentDateTimeOffset(this TimeSpan? time, DateTime date) => time.HasValue ? new DateTimeOffset(date.Date + time.Value) : (DateTimeOffset?)null;

        // get DateTimeOffset  with hour, minute and second and offset  set to zero
        public static DateTimeOffset ToDateTimeOffsetWithZeroTimeAndOffset(this DateTime dt)
        {
            return new DateTimeOffset(dt.Year, dt.Month, dt.Day, 0, 0, 0, TimeSpan.Zero);
        }
    }
}
