/*
 * Builds in code the template that draws each group header of the stock list. The result is a
 * ViewCell holding a two-row grid. The top row has an expand icon, then the order reference and
 * task name, with the allocation start to their right. The bottom row holds a one-unit divider.
 * Every text label binds to the whole group object, and the shared StockListGroupConverter picks
 * the field to show from its converter parameter.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class StockListPage : ContentPage, IDestructible
    {
        // Builds the group header template of the stock list
        private DataTemplate LoadMyTaskTemplate()
        {
            // The factory lambda runs each time the list creates a header cell, so each header
            // gets its own controls; the headers share only the application resources.
            var dataTemplate =

            new DataTemplate(() =>
            {
                // Column 0 is fixed at 24 to fit the 24-point icon, and column 1 sizes to its
                // content. Row 0 (63) holds the content and row 1 (1) the divider, so a header is
                // 64 high.
                Grid headerGrid = new Grid()
                {
                    Padding = new Thickness(16, 0, 16, 0),
                    ColumnSpacing = 8,
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(24)},
                        new ColumnDefinition { Width = GridLength.Auto}
                    },
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(63)},
                        new RowDefinition {Height = new GridLength(1)}
                    }
                };
                #region IconLabel
                Label iconLabel = new Label()
                {
                    Style = (Style)Application.Current.Resources["IconFontLabelStyle"],
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(iconLabel, 0);
                Grid.SetColumn(iconLabel, 0);
                // Binds to IsExpand on the header's binding context; the converter turns that
                // value into the icon text, so the icon updates whenever the group's expand state
                // changes.
                iconLabel.SetBinding(Label.TextProperty, new Binding("IsExpand", converter: (IValueConverter)Application.Current.Resources["IsExpandToIconFontConverter"]));
                headerGrid.Children.Add(iconLabel);
                #endregion
                #region StackLayout
                // This outer row places the text block on the left and the start-time label after
                // it.
                StackLayout headerStackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(headerStackLayout, 0);
                Grid.SetColumn(headerStackLayout, 1);
                // On desktop the reference and task name sit side by side with 10 spacing; on
                // other idioms they stack vertically with no gap.
                StackLayout stackLayout = new StackLayout()
                {
                    Orientation = Device.Idiom == TargetIdiom.Desktop ? StackOrientation.Horizontal : StackOrientation.Vertical,
                    Spacing = Device.Idiom == TargetIdiom.Desktop ? 10 : 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                #region HeaderLabel
                Label headerLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Path "." passes the whole group object to the converter, and the parameter names
                // the field to show. The two labels below reuse this converter with MyTaskName and
                // ResourceAllocationStart.
                headerLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["StockListGroupConverter"], converterParameter: "OrderReference"));
                // A dynamic resource lets the colour follow later changes to PrimaryColor. The
                // Style lookups above are read only once, when each cell is built.
                headerLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                stackLayout.Children.Add(headerLabel);
                #endregion
                #region TaskInfoLabel
                // On desktop this uses the Small named size, and on other idioms a fixed 13.
                Label TaskInfoLabel = new Label
                {
                    FontSize = Device.Idiom == TargetIdiom.Desktop ? Device.GetNamedSize(NamedSize.Small, typeof(Label)) : 13
                };
                TaskInfoLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["StockListGroupConverter"], converterParameter: "MyTaskName"));
                TaskInfoLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                stackLayout.Children.Add(TaskInfoLabel);
                #endregion
                headerStackLayout.Children.Add(stackLayout);
                #region taskTimeInfo
                Label taskTimeInfo = new Label()
                {
                    FontSize = 13
                };
                // Added to the outer row, not the inner stack, so the start time stays beside the
                // text block on every idiom.
                taskTimeInfo.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["StockListGroupConverter"], converterParameter: "ResourceAllocationStart"));
                taskTimeInfo.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                headerStackLayout.Children.Add(taskTimeInfo);
                #endregion
                headerGrid.Children.Add(headerStackLayout);
                #endregion
                #region BoxView
                BoxView boxView = new BoxView()
                {
                    Style = (Style)Application.Current.Resources["HorizontalDividerStyle"],
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(boxView, 1);
                Grid.SetColumn(boxView, 0);
                // The divider sits alone in row 1, under both the icon and the text.
                Grid.SetColumnSpan(boxView, 4);
                headerGrid.Children.Add(boxView);
                #endregion

                // The grid is wrapped in a ViewCell because list templates must produce cells.
                ViewCell viewCell = new ViewCell();
                viewCell.View = headerGrid;
                return viewCell;
            });

            // Only the template is returned; the list calls the factory later, once for each
            // header it shows.
            return dataTemplate;
        }
    }
}
