/*
 * Fills a stock list group header from the group's first item. The converter parameter names which
 * IStockInfo field to show, and dates are formatted with the binding's culture.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using Syncfusion.DataSource.Extensions;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Gives a stock list group header the field, named by the parameter, of the group's first item.
    /// </summary>
    public class StockListGroupConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Items are read as IStockInfo, so an empty group, or a value that is not a
            // GroupResult, leaves stockInfo null and the header empty.
            IStockInfo stockInfo = (value as GroupResult)?.Items?.ToList<IStockInfo>().FirstOrDefault();
            if (stockInfo == null)
            {
                return null;
            }

            switch ((string)parameter)
            {
                case "OrderReference":
                    return stockInfo.OrderReference;
                case "MyTaskName":
                    return stockInfo.MyTaskName;
                case "ResourceAllocationStart":
                    // "g" gives the short date with the short time, and "d" below gives only the
                    // short date; a missing date gives null.
                    return stockInfo.ResourceAllocationStart?.ToString("g", culture);
                case "AssemblyDate":
                    return stockInfo.AssemblyDate?.ToString("d", culture);
                default:
                    // An unknown parameter gives null, so a mistyped field name in XAML shows an
                    // empty header.
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
