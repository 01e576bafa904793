using System.Collections.Generic;
using System.Linq;

namespace WELDAVIK.FileService.Client.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Extension method to chunk a <see cref="IList<T>" /> into smaller <see cref="IList<T>" />s that do not exceed the
        /// given <paramref name="chunkSize" /> when flattened.
        /// </summary>
        /// <typeparam name="T">Type of element within the source and destination lists.</typeparam>
        /// <param name="source">List to be split into chunks.</param>
        /// <param name="chunkSize">Maximum number of elements in each resulting chunk.</param>
        /// <returns>
        /// A list of lists containing the elements of the <paramref name="source" /> <see cref="IList<T>" /> split
        /// into as many smaller <see cref="IList<T>" />s as required so that no <see cref="IList<T>" /> is larger than <paramref
        ///  name="chunkSize" />.
        /// </returns>
        public static List<List<T>> ChunkBy<T>(this IList<T> source, int chunkSize)
        {
            // Elements are grouped by index divided by chunkSize, so order is preserved and only
            // the last chunk can be shorter; 7 items with chunkSize 3 give chunks of 3, 3 and 1.
            // An empty source gives an empty list, and a chunkSize of zero throws
            // DivideByZeroException when the query runs.
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }
    }
}
