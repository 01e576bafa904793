// Stand-in for Syncfusion.DataSource.Portable: Syncfusion.DataSource.Extensions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.DataSource.Extensions
{
    public static class DataSourceExtensions
    {
        public static List<T> ToList<T>(this IEnumerable items)
        {
            return items.OfType<T>().ToList();
        }
    }
}
