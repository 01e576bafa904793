/*
 * Shows service requests in a Syncfusion SfListView, with each card built in code rather than in
 * XAML. The constructor gives the list view a DataTemplate whose factory is the nested template
 * class. That class is handed the list view, the main grid and the page, in that order, so that
 * its resource and name lookups search those elements before application resources. Two action-bar
 * handlers select or clear items, each only in suitable selection modes. Destroy, the Prism
 * IDestructible hook, releases the list's data, and it does this differently on iOS and on other
 * platforms.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestListPage : ContentPage, IDestructible
    {
        public ServiceRequestListPage()
        {
           
            // Must run first, because ServiceRequestListView and mainGrid are fields set from XAML
            // and are still null before this call.
            InitializeComponent();
            // DataTemplate keeps LoadDataTemplate as a factory delegate, so each container the
            // list creates gets its own new card tree. The array order matters: FindResource
            // searches the list view, then mainGrid, then the page.
            ServiceRequestListView.ItemTemplate = new DataTemplate(new ServiceRequestItemTemplate { parentValues = new object[] { ServiceRequestListView, mainGrid, this } }.LoadDataTemplate);
        }
        void ListActionBar_SelectAllTapped(object sender, System.EventArgs e)
        {
            // SelectAll runs only in Multiple mode, so in Single or None mode the tap does
            // nothing.
            if (ServiceRequestListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                ServiceRequestListView.SelectAll();
            }
        }
        void ListActionBar_UnselectAllTapped(object sender, System.EventArgs e)
        {
            // Unlike select-all, clearing runs in both Single and Multiple modes and is skipped
            // only when selection is off.
            if (ServiceRequestListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.None)
            {
                ServiceRequestListView.SelectedItems.Clear();
            }
        }
        public void Destroy()
        {
        
            // The runtime platform is compared as a plain string, and any value other than "iOS"
            // takes the shorter teardown in the else branch.
            if (Device.RuntimePlatform == "iOS")
            {
                // Every exception in the iOS teardown is caught and ignored, so this branch never
                // throws out of Destroy.
                try
                {
                    if (this.ServiceRequestListView != null)
                    {
                        // The steps run in this order: clear the DataSource items, then detach
                        // ItemsSource, then drop the page's BindingContext, then take the list
                        // view out of mainGrid.
                        ServiceRequestListView.DataSource.Items.Clear();
                        ServiceRequestListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    // Detaches the list view from the visual tree. If the earlier null check
                    // failed, this line runs with a null argument inside the try.
                    this.mainGrid.Children.Remove(this.ServiceRequestListView);
                }
                catch
                {

                }
            }
            else
            {
                // On other platforms only the list's data links are nulled; the page keeps its
                // BindingContext and the list stays in mainGrid.
                ServiceRequestListView.DataSource = null;
                ServiceRequestListView.ItemsSource = null;
            }
           
        }

        private sealed partial class ServiceRequestItemTemplate
        {
            /// <summary>
            /// Elements searched in order by FindResource and FindReference. When it is null, only
            /// application resources are consulted and every named reference resolves to null.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds one card: an SfBorder around a vertical stack holding a status-coloured
            /// header row and a body row with a check mark and a details grid. Each binding except
            /// the check mark's visibility resolves against the item's binding context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var card = new SfBorder();
                // FindResource returns null for a missing key, and casting null to Style or
                // IValueConverter gives null, so a missing resource leaves the style or converter
                // unset instead of throwing.
                card.Style = (Style)FindResource("CardBorderStyle");

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var header = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The whole header strip takes its background colour from the item's Status
                // through the converter.
                header.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("ServiceRequestStatusToColorConverter")));

                var headerRow = new StackLayout
                {
                    Padding = ForIdiom(new Thickness(10), new Thickness(16)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var createdIcon = new Label();
                createdIcon.Style = (Style)FindResource("IconFontLabelStyle");
                createdIcon.Text = "\uE3C9";
                createdIcon.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                createdIcon.FontSize = 16d;
                headerRow.Children.Add(createdIcon);

                var createdDate = new Label { HorizontalOptions = LayoutOptions.Start };
                createdDate.SetBinding(Label.TextProperty,
                    new Binding("CreatedDate",
                        converter: (IValueConverter)FindResource("DateTimeOffsetToDisplayDateConverter"),
                        converterParameter: DateTimeStringFormats.ShortDate));
                createdDate.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                createdDate.VerticalTextAlignment = TextAlignment.Center;
                headerRow.Children.Add(createdDate);

                // The 16-unit left margin separates the sent pair from the created date. Only this
                // icon's visibility is bound to SentDate through the converter.
                var sentIcon = new Label { Margin = new Thickness(16d, 0d, 0d, 0d) };
                sentIcon.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SentDate", converter: (IValueConverter)FindResource("HasValueToIsVisibleConverter")));
                sentIcon.Style = (Style)FindResource("IconFontLabelStyle");
                sentIcon.Text = "\uE163";
                sentIcon.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                sentIcon.FontSize = 16d;
                headerRow.Children.Add(sentIcon);

                // StartAndExpand on the sent date, together with EndAndExpand on the status,
                // pushes the status label to the right end of the row.
                var sentDate = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                sentDate.SetBinding(Label.TextProperty,
                    new Binding("SentDate",
                        converter: (IValueConverter)FindResource("DateTimeOffsetToDisplayDateConverter"),
                        converterParameter: DateTimeStringFormats.ShortDate));
                sentDate.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                sentDate.VerticalTextAlignment = TextAlignment.Center;
                headerRow.Children.Add(sentDate);

                var status = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
                status.SetBinding(Label.TextProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("EnumToTranslatedDescriptionConverter")));
                status.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                status.VerticalTextAlignment = TextAlignment.Center;
                headerRow.Children.Add(status);

                header.Children.Add(headerRow);
                content.Children.Add(header);

                var body = new StackLayout { Margin = new Thickness(0d, 0d, 0d, 16d) };
                // The AutomationId is formatted from the item's Id; for example, Id 42 gives
                // "Auto_Itm_ServiceRequest_42".
                body.SetBinding(Element.AutomationIdProperty,
                    new Binding("Id", stringFormat: "Auto_Itm_ServiceRequest_{0}"));
                body.HorizontalOptions = LayoutOptions.FillAndExpand;
                body.Orientation = StackOrientation.Horizontal;
                body.Spacing = 0d;
                body.VerticalOptions = LayoutOptions.CenterAndExpand;

                var checkMark = new Label { Margin = new Thickness(16d, 0d, 0d, 0d) };
                // Here the binding source is the list view found by name rather than the item, so
                // check marks appear or hide together when the list's SelectionMode changes.
                checkMark.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SelectionMode",
                        converter: (IValueConverter)FindResource("SelectionModeToVisibleConverter"),
                        source: FindReference("ServiceRequestListView")));
                checkMark.MinimumWidthRequest = 45d;
                checkMark.Style = (Style)FindResource("CheckLabelInListStyle");
                checkMark.SetBinding(Label.TextProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("BoolToIsCheckedIconFontConverter")));
                body.Children.Add(checkMark);

                // Margins follow the same idiom split as the header padding. One star-width column
                // lets every detail row take the full width.
                var details = new Grid
                {
                    Margin = ForIdiom(new Thickness(10d, 6d, 10d, 0d), new Thickness(16d, 6d, 16d, 0d)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0d
                };
                details.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var name = new Label { FontAttributes = FontAttributes.Bold };
                Grid.SetRow(name, 0);
                Grid.SetColumn(name, 0);
                // The name label is shown or hidden by the converter's result on the Name string.
                name.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Name", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                name.LineBreakMode = LineBreakMode.TailTruncation;
                name.SetBinding(Label.TextProperty, new Binding("Name"));
                name.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                name.VerticalTextAlignment = TextAlignment.Center;
                details.Children.Add(name);

                var orderName = new Label { Margin = new Thickness(0d, 6d, 0d, 0d) };
                Grid.SetRow(orderName, 1);
                Grid.SetColumn(orderName, 0);
                orderName.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("OrderName", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                orderName.LineBreakMode = LineBreakMode.TailTruncation;
                orderName.SetBinding(Label.TextProperty, new Binding("OrderName"));
                orderName.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                details.Children.Add(orderName);

                // The customer row is a nested grid placed in row 2 of the details. The whole row,
                // icon included, hides through the CustomerName visibility binding.
                var customerRow = new Grid
                {
                    Margin = new Thickness(0d, 6d, 0d, 0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(customerRow, 2);
                Grid.SetColumn(customerRow, 0);
                customerRow.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("CustomerName", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                // The auto column fits the icon, and the star column gives the rest to the name,
                // so a long name is truncated instead of pushing the icon out.
                customerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                customerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var customerIcon = new Label();
                Grid.SetColumn(customerIcon, 0);
                customerIcon.Style = (Style)FindResource("IconFontLabelStyle");
                customerIcon.Text = "\uE0AF";
                customerRow.Children.Add(customerIcon);

                var customerName = new Label { LineBreakMode = LineBreakMode.TailTruncation };
                Grid.SetColumn(customerName, 1);
                customerName.SetBinding(Label.TextProperty, new Binding("CustomerName"));
                customerName.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                customerName.VerticalOptions = LayoutOptions.Center;
                customerName.VerticalTextAlignment = TextAlignment.Center;
                customerRow.Children.Add(customerName);

                details.Children.Add(customerRow);

                // This row mirrors the customer row in grid row 3, driven by SystemName for both
                // its visibility and its text.
                var systemRow = new Grid
                {
                    Margin = new Thickness(0d, 6d, 0d, 0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(systemRow, 3);
                Grid.SetColumn(systemRow, 0);
                systemRow.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SystemName", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                systemRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                systemRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var systemIcon = new Label();
                Grid.SetColumn(systemIcon, 0);
                systemIcon.Style = (Style)FindResource("IconFontLabelStyle");
                systemIcon.Text = "\uE869";
                systemRow.Children.Add(systemIcon);

                var systemName = new Label { LineBreakMode = LineBreakMode.TailTruncation };
                Grid.SetColumn(systemName, 1);
                systemName.SetBinding(Label.TextProperty, new Binding("SystemName"));
                systemName.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                systemName.VerticalOptions = LayoutOptions.Center;
                systemName.VerticalTextAlignment = TextAlignment.Center;
                systemRow.Children.Add(systemName);

                details.Children.Add(systemRow);

                body.Children.Add(details);
                content.Children.Add(body);

                // The card itself is returned as the template's root view.
                card.Content = content;
                return card;
            }

            /// <summary>
            /// Picks a thickness by device idiom. Phone returns the first value, Tablet and Desktop
            /// return the second, and any other idiom returns default(Thickness), which is zero on
            /// all sides.
            /// </summary>
            private static Thickness ForIdiom(Thickness phone, Thickness tabletOrDesktop)
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        return phone;
                    case TargetIdiom.Tablet:
                    case TargetIdiom.Desktop:
                        return tabletOrDesktop;
                    default:
                        return default(Thickness);
                }
            }

            /// <summary>
            /// Returns the first match found among parentValues entries that are VisualElements
            /// with non-null Resources containing the key. Entries that are not VisualElements are
            /// skipped.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                // If no parent has the key, application-level resources are tried next, and null
                // is returned when there is no Application or no match.
                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                return null;
            }

            /// <summary>
            /// Resolves an x:Name by asking each BindableObject in parentValues, in order, for its
            /// attached name scope. It returns the first non-null match, or null when nothing
            /// matches.
            /// </summary>
            private object FindReference(string name)
            {
                if (parentValues == null)
                {
                    return null;
                }

                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // GetNameScope can give null for an element with no scope of its own; the
                        // null-conditional then moves the search on to the next parent.
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                return null;
            }
        }
    }
}
