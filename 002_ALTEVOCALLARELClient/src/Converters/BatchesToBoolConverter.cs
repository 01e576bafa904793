/*
 * Answers whether a stock item's batch list is worth showing. A missing value, a value that is not
 * a List, or an empty list gives false. A single batch counts only when its Number is not "N/A",
 * and two or more batches always give true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Prism.Ioc;
using Prism.DryIoc;
using ALTEVO.CALLAREL.Client.Interfaces;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class BatchesToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<IActualStockBatchInfo> batches = value as List<IActualStockBatchInfo>;
            if (batches == null)
            {
                return false;
            }

            switch (batches.Count)
            {
                case 0:
                    return false;
                case 1:
                    // Example: a single batch with Number "N/A" gives false, while a single batch
                    // numbered "B-17" gives true.
                    return (batches.First().Number != "N/A");
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
