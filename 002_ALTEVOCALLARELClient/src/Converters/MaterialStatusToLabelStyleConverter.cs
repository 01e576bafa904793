/*
 * Chooses a label style from the app resources by MaterialStatus, from one of two families. The
 * small list content styles are used when the converter parameter parses as true, and the list
 * header styles otherwise. In both families NotConfirmed gets the secondary style. Confirmed gets
 * the primary style, and so does any other status.
 */
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class MaterialStatusToLabelStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws on a null value.
            var status = (MaterialStatus)value;
            bool isContent = false;

            // bool.TryParse ignores case and surrounding spaces, so True or " true " picks the
            // content styles. A bool parameter of true also works, through its ToString. Text such
            // as yes or 1 fails to parse and leaves isContent false.
            if (parameter != null)
                bool.TryParse(parameter.ToString(), out isContent);

            if (isContent)
            {
                switch (status)
                {
                    case MaterialStatus.NotConfirmed:
                        return StyleHelper.TryGetResourceValue<Style>("ListViewSmallContentSecondaryLabelStyle");
                    case MaterialStatus.Confirmed:
                        return StyleHelper.TryGetResourceValue<Style>("ListViewSmallContentPrimaryLabelStyle");
                    default:
                        return StyleHelper.TryGetResourceValue<Style>("ListViewSmallContentPrimaryLabelStyle");
                }
            }
            else
            {
                switch (status)
                {
                    case MaterialStatus.NotConfirmed:
                        return StyleHelper.TryGetResourceValue<Style>("ListViewHeaderSecondaryLabelStyle");
                    case MaterialStatus.Confirmed:
                        return StyleHelper.TryGetResourceValue<Style>("ListViewHeaderPrimaryLabelStyle");
                    default:
                        return StyleHelper.TryGetResourceValue<Style>("ListViewHeaderPrimaryLabelStyle");
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
