/*
 * Reads one field from the first coworker of a grouped list result, chosen by the string converter
 * parameter. The field is either the allocation start as a date and time text in the localizer's
 * culture, a single-character status glyph, or the allocation name. The parameterless constructor
 * resolves the localizer from the running Prism application's container, so XAML can create the
 * converter without arguments. The other constructor takes the localizer directly.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.DryIoc;
using Prism.Ioc;
using Syncfusion.DataSource.Extensions;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class CoworkerResourceGroupConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;
        public CoworkerResourceGroupConverter() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        { }
        public CoworkerResourceGroupConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            var groupResult = (value as GroupResult);

            // Only the group's first item is read, and an empty group throws at index 0.
            var coworker = groupResult.Items.ToList<ICoworker>().ToList()[0];

            if((string)parameter == "ResourceAllocationStart")
            {
                // A missing allocation start shows as a question mark instead of empty text.
                if (coworker.ResourceAllocationStart == null)
                    return "?";
                return coworker.ResourceAllocationStart.Value.ToString(DateTimeStringFormats.GeneralDateShortTime, _localizer.CurrentCulture);
            }
            else if((string)parameter == "ResourceAllocationStatus")
            {
                // Each of the five handled statuses maps to its own one-character string.
                switch (coworker.Status)
                {
                    case IndmConfirmationStatus.Created:
                        return "\uE40C";
                    case IndmConfirmationStatus.Rejected:
                        return "\uE5C9";
                    case IndmConfirmationStatus.Started:
                        return "\uE039";
                    case IndmConfirmationStatus.Finished:
                        return "\uE86C";
                    case IndmConfirmationStatus.Impediment:
                        return "\uE14B";
                    default:
                        // Any status outside the five handled ones throws rather than returning an
                        // empty glyph.
                        throw new UnexpectedEnumValueException<IndmConfirmationStatus>(coworker.Status);
                }
            }
            else if ((string)parameter == "ResourceAllocationName")
            {
                return coworker.ResourceAllocationName;
            }

            // A null parameter or any other parameter text gives null.
            return null; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
