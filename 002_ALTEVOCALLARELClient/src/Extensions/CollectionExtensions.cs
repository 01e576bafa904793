using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();

        public static bool IsNullOrEmpty(this Stream stream) => stream == null || stream.Length == 0;

        /// <summary>
        /// Puts newItem in the place of oldItem; does nothing when oldItem is not in the list.
        /// </summary>
        public static void Replace<T>(this IList<T> items, T oldItem, T newItem)
        {
            var index = items.IndexOf(oldItem);
            if (index >= 0)
                items[index] = newItem;
        }

        /// <summary>
        /// Sum of the durations; missing ones count as zero.
        /// </summary>
        public static TimeSpan Sum<T>(this IEnumerable<T> items, Func<T, TimeSpan?> selector)
            => items.Aggregate(TimeSpan.Zero, (sum, item) => sum + (selector(item) ?? TimeSpan.Zero));
    }
}
