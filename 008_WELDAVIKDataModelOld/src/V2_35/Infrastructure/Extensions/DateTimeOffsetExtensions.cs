namespace WELDAVIK.DataModel.Old.V2_35.Infrastructure.Extensions
{
    using System;

    /// <summary>
    /// Extension methods for <see cref="DateTimeOffset"/>.
    /// </summary>
    public static class DateTimeOffsetExtensions
    {
        /// <summary>
        /// Determines whether UtcOffset can be imported.
        /// </summary>
        /// <param name="date">The date to use.</param>
        /// <param name="utcOffset">The UTC offset to use.</param>
        /// <returns>Whether UtcOffset can be imported.</returns>
        public static bool CanImportUtcOffset(this DateTimeOffset? date, double? utcOffset)
        {
            // An offset is needed only when there is a date for it to apply to. For example, a
            // date with a null offset gives false, while a null date with a null offset gives
            // true.
            if (utcOffset == null && date != null)
            {
                return false;
            }

            // This also covers the case where both values are present.
            return true;
        }
    }
}
