/*
 * Returns false only when the date has a value and utcOffset is null. For example, (null, null)
 * returns true.
 */
using System;

namespace WELDAVIK.DataModel.Infrastructure.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool CanImportUtcOffset(this DateTimeOffset? date, double? utcOffset)
        {
            if (!utcOffset.HasValue && date.HasValue) return false;
            return true;
        }
    }
}
