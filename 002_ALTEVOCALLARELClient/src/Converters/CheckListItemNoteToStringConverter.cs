/*
 * Formats a checklist item's note for display. For numeric items, a note that parses as a decimal
 * is reformatted in the localizer's current culture using the
 * NumericFormatsStringFormat.DecimalGroupSeparatorThreePlaceholders pattern. All other notes come
 * back unchanged. The parameterless constructor resolves ILocalizer from the Prism container so
 * that XAML can create the converter.
 */
using ALTEVO.CALLAREL.Client.Models.Checklist;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Prism.Ioc;
using Prism.DryIoc;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Globalization;
using ALTEVO.CALLAREL.Client.Helpers;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class CheckListItemNoteToStringConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;

        public CheckListItemNoteToStringConverter() : this(((PrismApplication)Application.Current).
           Container.Resolve<ILocalizer>())
        {
        }

        public CheckListItemNoteToStringConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a CheckListItem, or a note that is null or empty, gives ""
            // rather than null, so the bound text ends up empty.
            if (!(value is CheckListItem checkListItem) || checkListItem.Note.IsNullOrEmpty())
            {
                return "";
            }

            if (checkListItem.InputType == IndmChecklistItemType.Numeric)
            {
                // A note that fails to parse is returned exactly as typed, so the user's text is
                // not lost.
                if (checkListItem.Note.TryParseDecimal(out decimal number))
                {
                    return string.Format(_localizer.CurrentCulture, NumericFormatsStringFormat.DecimalGroupSeparatorThreePlaceholders, number);
                }

                return checkListItem.Note;
            }
            return checkListItem.Note;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
