/*
 * Builds in code the item template for the page's task list. Each item is a grid with a check-mark
 * column and a card. The card shows a read/status icon, an operation strip coloured by the task's
 * operation type with its dates, and a row with employee name, priority, fixed marker and start
 * time. Converters and styles come through GetResource, which tries the page's own resources
 * before the application's. OnIdiom sizes some spacing by device type. Every binding reads the
 * item's binding context except the check mark's visibility, which reads TaskListView.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class TransferWorkingTimePage : ContentPage, IDestructible
    {
        /// <summary>
        /// The factory runs once per item view the list creates, so every lookup and binding below
        /// is repeated for each item, and TaskListView is read at that moment.
        /// </summary>
        private DataTemplate CreateTaskItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var root = new Grid();
                // Auto sizes the first column to the check label; Star gives the card all
                // remaining width.
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var checkLabel = new Label();
                Grid.SetColumn(checkLabel, 0);
                checkLabel.Margin = new Thickness(0, 0, 16, 0);
                // The source here is the list itself rather than the item, so the check mark
                // appears or hides with the list's SelectionMode for all items at once.
                checkLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectionMode", converter: (IValueConverter)GetResource("SelectionModeToVisibleConverter"), source: TaskListView));
                checkLabel.Style = (Style)GetResource("CheckLabelInListStyle");
                // The label's text is an icon-font glyph chosen by the converter from the item's
                // IsSelected.
                checkLabel.SetBinding(Label.TextProperty, new Binding("IsSelected", converter: (IValueConverter)GetResource("BoolToIsCheckedIconFontConverter")));
                root.Children.Add(checkLabel);

                var card = new SfBorder();
                Grid.SetColumn(card, 1);
                card.CornerRadius = new Thickness(10);
                card.Style = (Style)GetResource("CardBorderStyle");

                var cardContent = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var headerRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var statusPanel = new StackLayout
                {
                    Padding = OnIdiom(new Thickness(6), new Thickness(10), new Thickness(10))
                };
                // A dynamic resource, unlike a GetResource lookup, keeps tracking the key, so
                // replacing the resource value later recolours existing items.
                statusPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "CardBackgroundColor");
                statusPanel.Orientation = StackOrientation.Horizontal;
                statusPanel.Spacing = 6;

                var unreadIcon = new Label { HorizontalOptions = LayoutOptions.Center };
                // This glyph and the status glyph below bind to IsRead in opposite senses, so
                // exactly one of them is visible: false shows this fixed glyph, true shows the
                // status glyph.
                unreadIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead", converter: (IValueConverter)GetResource("InverseBoolConverter")));
                unreadIcon.Style = (Style)GetResource("IconFontLabelStyle");
                unreadIcon.Text = "\uE39E";
                unreadIcon.SetDynamicResource(Label.TextColorProperty, "MyTaskStatusIconColor");
                statusPanel.Children.Add(unreadIcon);

                var statusIcon = new Label { HorizontalOptions = LayoutOptions.Center };
                statusIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead"));
                statusIcon.Style = (Style)GetResource("IconFontLabelStyle");
                // The glyph comes from the item's Status through the converter, and only shows
                // once IsRead is true.
                statusIcon.SetBinding(Label.TextProperty, new Binding("Status", converter: (IValueConverter)GetResource("MyTaskStatusToIconFontConverter")));
                statusIcon.SetDynamicResource(Label.TextColorProperty, "MyTaskStatusIconColor");
                statusPanel.Children.Add(statusIcon);

                headerRow.Children.Add(statusPanel);

                // The background view, the name and the dates panel are all added without a row or
                // column, so they share one cell and the background paints behind both texts.
                var operationGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

                var operationBackground = new ContentView();
                operationBackground.SetBinding(VisualElement.BackgroundColorProperty, new Binding("OperationType.Color"));
                operationGrid.Children.Add(operationBackground);

                var operationName = new Label
                {
                    Padding = new Thickness(10, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                operationName.SetBinding(Label.TextProperty, new Binding("OperationType.Name"));
                // Text colour is derived from the same OperationType.Color that fills the
                // background behind it.
                operationName.SetBinding(Label.TextColorProperty, new Binding("OperationType.Color", converter: (IValueConverter)GetResource("ContrastColorConverter")));
                operationName.VerticalOptions = LayoutOptions.CenterAndExpand;
                operationName.VerticalTextAlignment = TextAlignment.Center;
                operationGrid.Children.Add(operationName);

                var datesPanel = new StackLayout
                {
                    Padding = new Thickness(10, 4),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var startDate = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The Start value is formatted here with the ShortDate parameter and reused
                // further down with ShortTime, so one property feeds both the date and the time
                // labels.
                startDate.SetBinding(Label.TextProperty, new Binding("Start", converter: (IValueConverter)GetResource("DateTimeOffsetToDisplayDateConverter"), converterParameter: DateTimeStringFormats.ShortDate));
                startDate.SetBinding(Label.TextColorProperty, new Binding("OperationType.Color", converter: (IValueConverter)GetResource("ContrastColorConverter")));
                datesPanel.Children.Add(startDate);

                var endDate = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The end date is shown only when the item's IsEndDateVisible is true; otherwise
                // the panel holds just the start date.
                endDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEndDateVisible"));
                endDate.SetBinding(Label.TextProperty, new Binding("End", converter: (IValueConverter)GetResource("DateTimeOffsetToDisplayDateConverter"), converterParameter: DateTimeStringFormats.ShortDate));
                endDate.SetBinding(Label.TextColorProperty, new Binding("OperationType.Color", converter: (IValueConverter)GetResource("ContrastColorConverter")));
                datesPanel.Children.Add(endDate);

                operationGrid.Children.Add(datesPanel);
                headerRow.Children.Add(operationGrid);
                cardContent.Children.Add(headerRow);

                var detailRow = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var detailPanel = new StackLayout
                {
                    Margin = OnIdiom(new Thickness(10, 10, 10, 10), new Thickness(16, 10, 16, 16), new Thickness(16, 10, 16, 16)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var employeeName = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                employeeName.SetBinding(Label.TextProperty, new Binding("Employee.FullName"));
                employeeName.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                detailPanel.Children.Add(employeeName);

                var priorityIcon = new Label { HorizontalOptions = LayoutOptions.End };
                priorityIcon.Style = (Style)GetResource("IconFontLabelStyle");
                priorityIcon.SetBinding(Label.TextProperty, new Binding("Priority", converter: (IValueConverter)GetResource("MyTaskPriorityToIconFontConverter")));
                // Glyph and colour both derive from Priority, through two separate converters.
                priorityIcon.SetBinding(Label.TextColorProperty, new Binding("Priority", converter: (IValueConverter)GetResource("MyTaskPriorityToColorConverter")));
                priorityIcon.VerticalTextAlignment = TextAlignment.Center;
                detailPanel.Children.Add(priorityIcon);

                var fixedIcon = new Label { HorizontalOptions = LayoutOptions.End };
                // The marker appears only for items whose IsFixed is true.
                fixedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFixed"));
                fixedIcon.Style = (Style)GetResource("IconFontLabelStyle");
                fixedIcon.Text = "\uE858";
                fixedIcon.VerticalOptions = LayoutOptions.Center;
                fixedIcon.VerticalTextAlignment = TextAlignment.Center;
                detailPanel.Children.Add(fixedIcon);

                var startTime = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                startTime.SetBinding(Label.TextProperty, new Binding("Start", converter: (IValueConverter)GetResource("DateTimeOffsetToDisplayDateConverter"), converterParameter: DateTimeStringFormats.ShortTime));
                startTime.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                startTime.VerticalOptions = LayoutOptions.Center;
                startTime.VerticalTextAlignment = TextAlignment.Center;
                detailPanel.Children.Add(startTime);

                detailRow.Children.Add(detailPanel);
                cardContent.Children.Add(detailRow);

                card.Content = cardContent;
                // The card goes into the root's second column, next to the check label.
                root.Children.Add(card);

                return root;
            });
        }

        /// <summary>
        /// The explicit casts at the call sites throw InvalidCastException if a key resolves to an
        /// object of another type.
        /// </summary>
        private object GetResource(string key)
        {
            // The null check covers a page with no resource dictionary of its own; page entries
            // win over application entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The application dictionary is read with its indexer, with no further fallback after
            // it.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Picks one of three thicknesses by the running device's idiom; for example, on a tablet
        /// the status panel gets padding 10.
        /// </summary>
        private static Thickness OnIdiom(Thickness phone, Thickness tablet, Thickness desktop)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                case TargetIdiom.Desktop:
                    return desktop;
                default:
                    // Idioms other than phone, tablet and desktop fall through to a zero
                    // thickness.
                    return default(Thickness);
            }
        }
    }
}
