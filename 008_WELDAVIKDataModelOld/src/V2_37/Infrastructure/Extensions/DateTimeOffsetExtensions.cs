/*
 * Returns false only when the date has a value but the UTC offset is null. Every other pairing,
 * including both being null, returns true.
 */
using System;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.Infrastructure.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool CanImportUtcOffset(this DateTimeOffset? date, double? utcOffset)
        {
            if (!utcOffset.HasValue && date.HasValue)
            {
                return false;
            }

            return true;
        }
    }
}
