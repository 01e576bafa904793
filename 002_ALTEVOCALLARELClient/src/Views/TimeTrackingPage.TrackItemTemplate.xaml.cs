/*
 * Builds in code the view for one tracked time entry: a four-column, three-row grid whose labels
 * bind to properties of the row's binding context (TimeType, TrackedDateTime, PauseReasonName,
 * Duration, IsDurationVisible, SyncStatus). Styles and converters are fetched by key from the
 * application resources each time the method runs, so those keys must already be registered. The
 * finished grid is returned as object.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class TimeTrackingPage : BaseContentPage
    {
        private object LoadDataTemplate()
        {
            // Two 30-unit icon columns sit at the edges and two star columns split the remaining
            // width equally. Two auto-sized rows hold the content, and the 1-unit third row holds
            // only the divider.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                }
            };
            
            var timeTypeIcon = new Label
            {
                Style = (Style)Application.Current.Resources["IconFontLabelStyle"]
            };
            // The colour is set as a dynamic resource, so it follows later changes to
            // "SecondaryColor". The style, by contrast, is read once here.
            timeTypeIcon.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            timeTypeIcon.SetBinding(Label.TextProperty, new Binding("TimeType", converter: (IValueConverter)Application.Current.Resources["TimeTypeToImageConverter"]));

            grid.Children.Add(timeTypeIcon, 0, 0);
            
            
            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            // The converter parameter passes a general short-time format, so the date is shown
            // with its time.
            dateLabel.SetBinding(Label.TextProperty, new Binding("TrackedDateTime", converter: (IValueConverter)Application.Current.Resources["DateTimeOffsetToDisplayDateConverter"],
                converterParameter: ALTEVO.CALLAREL.Client.Helpers.DateTimeStringFormats.GeneralDateShortTime));


            grid.Children.Add(dateLabel, 1, 0);
            
            var taskLabel = new Label();
            taskLabel.SetBinding(Label.TextProperty, new Binding("PauseReasonName"));
            // Visibility is derived from the same PauseReasonName value through its own converter,
            // so the label's visibility tracks its text.
            taskLabel.SetBinding(Label.IsVisibleProperty, new Binding("PauseReasonName", converter: (IValueConverter)Application.Current.Resources["StringLengthToBoolConverter"]));
            taskLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            grid.Children.Add(taskLabel, 1, 1);
            
            // Nothing else occupies row 1, so spanning columns 1 and 2 gives the reason text the
            // full middle width.
            Grid.SetColumnSpan(taskLabel, 2);


            var durationLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // The duration sits in column 2 of the first row and is pushed to the right edge, next
            // to the sync icon.
            durationLabel.SetBinding(Label.TextProperty, new Binding("Duration", converter: (IValueConverter)Application.Current.Resources["TimeSpanToCompactStringFormatConverter"]));
            durationLabel.SetBinding(Label.IsVisibleProperty, new Binding("IsDurationVisible"));

            
            grid.Children.Add(durationLabel, 2, 0);
           
            Grid.SetColumn(durationLabel, 2);

            var syncIcon = new Label
            {
                Style = (Style)Application.Current.Resources["IconFontLabelStyle"],
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            syncIcon.SetBinding(Label.TextProperty, new Binding("SyncStatus", converter: (IValueConverter)Application.Current.Resources["TimeSyncStatusToImageConverter"]));
            grid.Children.Add(syncIcon, 3, 0);
            Grid.SetColumn(syncIcon, 3);
            
            
            // The divider fills the 1-unit third row and spans all four columns, separating one
            // entry from the next.
            var divider = new BoxView { Style = (Style)Application.Current.Resources["HorizontalDividerStyle"] };
            grid.Children.Add(divider, 0, 2);
            Grid.SetColumnSpan(divider, 4);


            return grid;
        }
    }
}
