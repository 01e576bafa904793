using System;

namespace WELDAVIK.DataModel.Old.V2_36.Infrastructure.Extensions
{
    /// <summary>
    /// Import checks for offset-bearing dates.
    /// </summary>
    public static class DateTimeOffsetExtensions
    {
        /// <summary>
        /// Checks, 
        /// if a given date can be imported: a date with a value needs a UTC offset.      
        /// </summary>
        public static bool CanImportUtcOffset(this DateTimeOffset? date, double? utcOffset)
        {
            // A date without a UTC offset is rejected. A null date passes whatever the offset; for
            // example, (null, null) gives true.
            if (utcOffset == null && date != null)
                return false;

            return true;
        }
    }
}
