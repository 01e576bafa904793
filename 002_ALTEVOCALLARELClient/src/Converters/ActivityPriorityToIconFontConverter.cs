/*
 * Turns an IndmActivityPriority into an icon-font glyph string for a label. Low and High each get
 * their own glyph, while Medium and every other value get string.Empty, so the label shows no
 * icon. The conversion is one-way only.
 */
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Activity;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
	public class ActivityPriorityToIconFontConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IndmActivityPriority IndmActivityPriority = (IndmActivityPriority)value;
            switch (IndmActivityPriority)
            {
                case IndmActivityPriority.Low:
                    return "\uE5DB";
                case IndmActivityPriority.High:
                    return "\uE645";
                case IndmActivityPriority.Medium:
                // Medium is stacked on default, so an unknown priority never throws here, unlike
                // in ActivityPriorityToColorConverter for the same enum.
                default:
                    return string.Empty;
            }
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
