/*
 * Estimates a list's height as the item count times a fixed row height of 50 on Android and 32 on
 * other platforms. Values that are not an IList give 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class ListToHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var numberOfItems = value as IList;
            if (numberOfItems != null)
                return numberOfItems.Count * (Device.RuntimePlatform == Device.Android ? 50 : 32);
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
