/*
 * Extension deciding whether a nullable date may be imported given its optional UTC offset.
 */
using System;

namespace WELDAVIK.DataModel.Old.V2_38.Infrastructure.Extensions;

public static class DateTimeOffsetExtensions
{
    public static bool CanImportUtcOffset(this DateTimeOffset? date, double? utcOffset)
    {
        // False only when a date is present but its offset is missing; a null date passes without
        // an offset, and any offset value passes.
        return utcOffset != null || date == null;
    }
}
