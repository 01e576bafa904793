/*
 * Decides whether a nullable date can be imported given a nullable UTC offset. The result is false
 * only when a date is present with no offset; every other case returns true.
 */
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Infrastructure.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool CanImportUtcOffset(this DateTimeOffset? date, double? utcOffset)
        {
            if (!utcOffset.HasValue)
            {
                if (date.HasValue)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
