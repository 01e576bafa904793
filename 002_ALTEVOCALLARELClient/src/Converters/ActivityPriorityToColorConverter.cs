/*
 * Maps a bound IndmActivityPriority value to a Color, looking the color up by name in the app's
 * style resources through StyleHelper. The mapping is one-way. Low, High and Medium each have
 * their own resource key, and Medium uses the "Default" key.
 */
using System;
using System.Globalization;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Enums.Activity;
using Xamarin.Forms;

using ALTEVO.CALLAREL.Client.Styles;

namespace ALTEVO.CALLAREL.Client.Converters
{
	public class ActivityPriorityToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
		    // This is an unboxing cast, so a null value throws here before the switch is reached.
		    IndmActivityPriority IndmActivityPriority = (IndmActivityPriority)value;
            switch (IndmActivityPriority)
            {
                case IndmActivityPriority.Low:
                    return StyleHelper.TryGetResourceValue<Color>("MyTaskPriorityLowColor");
                case IndmActivityPriority.High:
                    return StyleHelper.TryGetResourceValue<Color>("MyTaskPriorityHighColor");
                case IndmActivityPriority.Medium:
                    return StyleHelper.TryGetResourceValue<Color>("MyTaskPriorityDefaultColor");
                default:
                    // Any value other than the three named priorities, such as an integer cast to
                    // the enum, throws here instead of getting a fallback color.
                    throw new UnexpectedEnumValueException<IndmActivityPriority>(IndmActivityPriority);
            }
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
