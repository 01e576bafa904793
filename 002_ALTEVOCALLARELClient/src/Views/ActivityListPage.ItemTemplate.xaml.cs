/*
 * Builds one activity card in code: a bordered card with a status-coloured header strip holding
 * the resubmission date and the translated status, then a body with an optional check mark and a
 * five-row detail grid. The rows show name, order reference, note, customer and processor, and the
 * priority icon sits beside the name. All bindings except one have no source, so they resolve
 * against the BindingContext the returned element receives. The check mark's visibility instead
 * reads ActivityListView's SelectionMode. Styles and converters come through GetStaticResource, so
 * every key used here must exist in the page or application resources before this runs.
 */
using Prism.Navigation;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Views.CustomControls;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ActivityListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// A new, independent tree is built on each call and returned as object, with the SfBorder
        /// as its root. Nothing is shared between the cards it produces except the resources they
        /// look up.
        /// </summary>
        object LoadActivityItemTemplate()
        {
            // Every resource is cast directly. A value of the wrong type stops the build with an
            // InvalidCastException instead of falling back to a default.
            var border = new SfBorder { Style = (Style)GetStaticResource("CardBorderStyle") };

            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            // The header is placed inside this horizontal strip, so the colour converted from
            // Status fills the area behind the date and status labels.
            var statusBar = new StackLayout { Orientation = StackOrientation.Horizontal };
            statusBar.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("Status", converter: (IValueConverter)GetStaticResource("ActivityStatusToColorConverter")));

            // Padding is chosen per device type: 10 on phones, and 16 on tablets and desktops.
            var header = new StackLayout
            {
                Padding = new OnIdiom<Thickness> { Phone = 10d, Tablet = 16d, Desktop = 16d },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            // StartAndExpand here and EndAndExpand on the status label push the two labels to
            // opposite ends of the header row.
            var dateLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The converter receives DateTimeStringFormats.ShortDate as its parameter, which
            // selects the format it uses for the date display.
            dateLabel.SetBinding(Label.TextProperty,
                new Binding("ResubmissionDate",
                    converter: (IValueConverter)GetStaticResource("DateTimeOffsetToDisplayLocalDateConverter"),
                    converterParameter: DateTimeStringFormats.ShortDate));
            // The colour is a dynamic resource, so it follows later changes to "PrimaryTextColor",
            // unlike the converters and styles, which are read once while the card is built.
            dateLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            header.Children.Add(dateLabel);

            var statusLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            statusLabel.SetBinding(Label.TextProperty,
                new Binding("Status", converter: (IValueConverter)GetStaticResource("EnumToTranslatedDescriptionConverter")));
            statusLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            header.Children.Add(statusLabel);

            statusBar.Children.Add(header);
            content.Children.Add(statusBar);

            // The 16-unit bottom margin keeps the detail rows clear of the card's lower edge.
            var body = new StackLayout
            {
                Margin = new Thickness(0d, 0d, 0d, 16d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The AutomationId is formatted from the item's Id, so an item with Id 42 gets
            // "Auto_Itm_Activity_42".
            body.SetBinding(Element.AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_Activity_{0}"));

            var checkLabel = new Label
            {
                Margin = new Thickness(16d, 0d, 0d, 0d),
                MinimumWidthRequest = 45d,
                Style = (Style)GetStaticResource("CheckLabelInListStyle")
            };
            // The explicit source makes this binding read SelectionMode from the list view rather
            // than from the item. All cards therefore show or hide the check column together,
            // while the glyph below still comes from each item's IsSelected.
            checkLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectionMode",
                    converter: (IValueConverter)GetStaticResource("SelectionModeToVisibleConverter"),
                    source: ActivityListView));
            checkLabel.SetBinding(Label.TextProperty,
                new Binding("IsSelected", converter: (IValueConverter)GetStaticResource("BoolToIsCheckedIconFontConverter")));
            body.Children.Add(checkLabel);

            // Column 0 takes the remaining width and column 1 is sized to the priority icon. The
            // five Auto rows have zero spacing, so a row whose content is hidden adds no height.
            var detailGrid = new Grid
            {
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(10d, 6d, 10d, 0d),
                    Tablet = new Thickness(16d, 6d, 16d, 0d),
                    Desktop = new Thickness(16d, 6d, 16d, 0d)
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Row 0 holds the name in column 0 and the priority icon in column 1. The name
            // truncates at its tail rather than overlapping the icon.
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            // The name stays hidden whenever StringLengthToBoolConverter yields false for it, and
            // the same test controls visibility in the rows below.
            nameLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Name", converter: (IValueConverter)GetStaticResource("StringLengthToBoolConverter")));
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            detailGrid.Children.Add(nameLabel);

            var orderReferenceLabel = new Label
            {
                Margin = new Thickness(0d, 6d, 0d, 0d),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(orderReferenceLabel, 1);
            Grid.SetColumn(orderReferenceLabel, 0);
            // Spanning both columns lets the order reference use the full width, because nothing
            // else occupies column 1 in this row.
            Grid.SetColumnSpan(orderReferenceLabel, 2);
            orderReferenceLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("OrderReference", converter: (IValueConverter)GetStaticResource("StringLengthToBoolConverter")));
            orderReferenceLabel.SetBinding(Label.TextProperty, new Binding("OrderReference"));
            orderReferenceLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            detailGrid.Children.Add(orderReferenceLabel);

            var priorityLabel = new Label { Style = (Style)GetStaticResource("IconFontLabelStyle") };
            Grid.SetRow(priorityLabel, 0);
            Grid.SetColumn(priorityLabel, 1);
            priorityLabel.SetBinding(Label.TextProperty,
                new Binding("Priority", converter: (IValueConverter)GetStaticResource("ActivityPriorityToIconFontConverter")));
            // Both the glyph and its colour come from Priority, through two separate converters.
            priorityLabel.SetBinding(Label.TextColorProperty,
                new Binding("Priority", converter: (IValueConverter)GetStaticResource("ActivityPriorityToColorConverter")));
            detailGrid.Children.Add(priorityLabel);

            var noteLabel = new Label
            {
                Margin = new Thickness(0d, 6d, 0d, 0d),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(noteLabel, 2);
            Grid.SetColumn(noteLabel, 0);
            // The note likewise spans both columns, and its 6-unit top margin keeps the same
            // spacing as the order reference above it.
            Grid.SetColumnSpan(noteLabel, 2);
            noteLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Note", converter: (IValueConverter)GetStaticResource("StringLengthToBoolConverter")));
            noteLabel.SetBinding(Label.TextProperty, new Binding("Note"));
            noteLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            detailGrid.Children.Add(noteLabel);

            var customerGrid = new Grid
            {
                Margin = new Thickness(0d, 6d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // The customer row is a nested Grid placed in row 3, with the icon in an Auto column
            // and the name in a Star column.
            Grid.SetRow(customerGrid, 3);
            Grid.SetColumn(customerGrid, 0);
            Grid.SetColumnSpan(customerGrid, 2);
            // Visibility of the customer row is keyed on CustomerId, while the text shown is
            // CustomerDisplayName.
            customerGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("CustomerId", converter: (IValueConverter)GetStaticResource("StringLengthToBoolConverter")));

            // The fixed glyph is drawn with the font set by IconFontLabelStyle and is not bound to
            // any data.
            var customerIconLabel = new Label
            {
                Style = (Style)GetStaticResource("IconFontLabelStyle"),
                Text = "\uE0AF"
            };
            Grid.SetColumn(customerIconLabel, 0);
            customerGrid.Children.Add(customerIconLabel);

            var customerNameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(customerNameLabel, 1);
            customerNameLabel.SetBinding(Label.TextProperty, new Binding("CustomerDisplayName"));
            customerNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            customerGrid.Children.Add(customerNameLabel);

            detailGrid.Children.Add(customerGrid);

            var processorGrid = new Grid
            {
                Margin = new Thickness(0d, 6d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // The processor row mirrors the customer row in row 4. Its visibility depends on
            // ProcessorId, while its text follows the nested path Processor.FullName.
            Grid.SetRow(processorGrid, 4);
            Grid.SetColumn(processorGrid, 0);
            Grid.SetColumnSpan(processorGrid, 2);
            processorGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ProcessorId", converter: (IValueConverter)GetStaticResource("StringLengthToBoolConverter")));

            var processorIconLabel = new Label
            {
                Style = (Style)GetStaticResource("IconFontLabelStyle"),
                Text = "\uE7FD"
            };
            Grid.SetColumn(processorIconLabel, 0);
            processorGrid.Children.Add(processorIconLabel);

            var processorNameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(processorNameLabel, 1);
            processorNameLabel.SetBinding(Label.TextProperty, new Binding("Processor.FullName"));
            processorNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            processorGrid.Children.Add(processorNameLabel);

            detailGrid.Children.Add(processorGrid);

            body.Children.Add(detailGrid);
            content.Children.Add(body);

            // Only at this point does the finished stack become the border's single child, so the
            // border is the root handed back.
            border.Content = content;
            return border;
        }

        /// <summary>
        /// Looks in the page's own Resources first and then in Application.Current.Resources. A key
        /// defined on the page therefore takes precedence over one with the same name at
        /// application level.
        /// </summary>
        object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // This lookup uses the indexer without a TryGetValue check, so a key missing from both
            // dictionaries fails here. It also needs Application.Current to be set.
            return Application.Current.Resources[key];
        }
    }
}
