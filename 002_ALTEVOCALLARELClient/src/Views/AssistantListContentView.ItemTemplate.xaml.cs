using ALTEVO.CALLAREL.Client.ViewModels;
#if MERGED_ALT_AssistantListContentView_ItemTemplate
using DataModel;
using ALTEVO.CALLAREL.Client.ViewModels.CustomView;
using ALTEVO.CALLAREL.Client.Controls.Extentions;
#endif
using Syncfusion.XForms.EffectsView;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Helpers;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class AssistantListContentView : ContentView
    {
        internal sealed partial class TaskCardTemplateLoader
        {
            /// <summary>
            /// Builds one task card per call, so each item gets its own element tree; the card is
            /// rooted in an SfBorder and returned as object, the shape a DataTemplate factory
            /// expects.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var card = new SfBorder
                {
                    CornerRadius = new Thickness(10d),
                    Style = (Style)GetResource("CardBorderStyle")
                };

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var statusLayout = new StackLayout
                {
                    Padding = ForIdiom(new Thickness(6d), new Thickness(10d), new Thickness(10d)),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6d
                };
                // A dynamic resource, unlike the values fetched through GetResource, is re-applied
                // when the resource dictionary entry changes, so a theme switch repaints the
                // strip.
                statusLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "CardBackgroundColor");

                var unreadLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Style = (Style)GetResource("IconFontLabelStyle"),
                    Text = "\uE39E"
                };
                // The unread icon and the status icon bind to the same IsRead flag, one through
                // InverseBoolConverter, so exactly one of the two is visible at any time.
                unreadLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead", converter: (IValueConverter)GetResource("InverseBoolConverter")));
                unreadLabel.SetDynamicResource(Label.TextColorProperty, "MyTaskStatusIconColor");
                statusLayout.Children.Add(unreadLabel);

                var statusLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Style = (Style)GetResource("IconFontLabelStyle")
                };
                statusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead"));
                statusLabel.SetBinding(Label.TextProperty, new Binding("Status", converter: (IValueConverter)GetResource("MyTaskStatusToIconFontConverter")));
                statusLabel.SetDynamicResource(Label.TextColorProperty, "MyTaskStatusIconColor");
                statusLayout.Children.Add(statusLabel);

                header.Children.Add(statusLayout);

                var operationGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // An empty ContentView fills the grid cell behind the name and dates and carries
                // the operation colour, so the coloured area spans the whole remaining header
                // width.
                var operationBackground = new ContentView();
                operationBackground.SetBinding(VisualElement.BackgroundColorProperty, new Binding("OperationType.Color"));
                operationGrid.Children.Add(operationBackground);

                // One converter instance is shared by the name and both date labels so that text
                // on the operation colour always gets the same contrasting colour.
                var contrastColorConverter = (IValueConverter)GetResource("ContrastColorConverter");

                var operationNameLabel = new Label
                {
                    Padding = new Thickness(10d, 0d),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                operationNameLabel.SetBinding(Label.TextProperty, new Binding("OperationType.Name"));
                operationNameLabel.SetBinding(Label.TextColorProperty, new Binding("OperationType.Color", converter: contrastColorConverter));
                operationGrid.Children.Add(operationNameLabel);

                var datesLayout = new StackLayout
                {
                    Padding = new Thickness(10d, 4d),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2d,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // The same date converter formats start date, end date and start time; only the
                // converterParameter picks the short date or short time format.
                var dateConverter = (IValueConverter)GetResource("DateTimeOffsetToDisplayDateConverter");

                var startDateLabel = new Label
                {
                    FontSize = 12d,
                    HorizontalTextAlignment = TextAlignment.End
                };
                startDateLabel.SetBinding(Label.TextProperty, new Binding("Start", converter: dateConverter, converterParameter: DateTimeStringFormats.ShortDate));
                startDateLabel.SetBinding(Label.TextColorProperty, new Binding("OperationType.Color", converter: contrastColorConverter));
                datesLayout.Children.Add(startDateLabel);

                var endDateLabel = new Label
                {
                    FontSize = 12d,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The end date is shown only when the item says so through IsEndDateVisible; the
                // start date has no such binding.
                endDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEndDateVisible"));
                endDateLabel.SetBinding(Label.TextProperty, new Binding("End", converter: dateConverter, converterParameter: DateTimeStringFormats.ShortDate));
                endDateLabel.SetBinding(Label.TextColorProperty, new Binding("OperationType.Color", converter: contrastColorConverter));
                datesLayout.Children.Add(endDateLabel);

                operationGrid.Children.Add(datesLayout);
                header.Children.Add(operationGrid);
                content.Children.Add(header);

                var detailLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var detailRow = new StackLayout
                {
                    Margin = ForIdiom(new Thickness(10d, 10d, 10d, 10d), new Thickness(16d, 10d, 16d, 16d), new Thickness(16d, 10d, 16d, 16d)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var employeeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Tail truncation keeps a long employee name from pushing the priority, fixed mark
                // and start time off the row.
                employeeLabel.SetBinding(Label.TextProperty, new Binding("Employee.FullName"));
                employeeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                detailRow.Children.Add(employeeLabel);

                var priorityLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Style = (Style)GetResource("IconFontLabelStyle"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Glyph and colour of the priority icon come from two converters bound to the same
                // Priority value.
                priorityLabel.SetBinding(Label.TextProperty, new Binding("Priority", converter: (IValueConverter)GetResource("MyTaskPriorityToIconFontConverter")));
                priorityLabel.SetBinding(Label.TextColorProperty, new Binding("Priority", converter: (IValueConverter)GetResource("MyTaskPriorityToColorConverter")));
                detailRow.Children.Add(priorityLabel);

                var fixedLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Style = (Style)GetResource("IconFontLabelStyle"),
                    Text = "\uE858",
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The fixed-task icon has fixed glyph text and is shown only when IsFixed is true.
                fixedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFixed"));
                detailRow.Children.Add(fixedLabel);

                var startTimeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                startTimeLabel.SetBinding(Label.TextProperty, new Binding("Start", converter: dateConverter, converterParameter: DateTimeStringFormats.ShortTime));
                startTimeLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                detailRow.Children.Add(startTimeLabel);

                detailLayout.Children.Add(detailRow);
                content.Children.Add(detailLayout);

                card.Content = content;
                return card;
            }

            private static object GetResource(string key)
            {
                // Looks keys up only in the application-level dictionary; the indexer throws
                // KeyNotFoundException when a key is absent, so every key used on the card must be
                // defined at app level.
                return Application.Current.Resources[key];
            }

            private static Thickness ForIdiom(Thickness phone, Thickness tablet, Thickness desktop)
            {
                // Device.Idiom is read each time a card is built, so all spacing choices follow
                // the device the app runs on.
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        return phone;
                    case TargetIdiom.Tablet:
                        return tablet;
                    case TargetIdiom.Desktop:
                        return desktop;
                    default:
                        // Any idiom other than phone, tablet or desktop (for example TV or watch)
                        // gets a zero Thickness, so those devices show no padding or margin here.
                        return default(Thickness);
                }
            }
        }
    }
}
