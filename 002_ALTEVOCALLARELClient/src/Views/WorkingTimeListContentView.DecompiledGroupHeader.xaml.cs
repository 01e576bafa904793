/*
 * Builds the group header cell for the working time list in code. The cell is a two-column grid
 * with an expand icon and the group key, above a one-unit divider row. Styles, the icon converter
 * and their keys are looked up first through the parent values, then in the application's
 * resources.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class WorkingTimeListContentView : ContentView, IDestructible
    {
        private sealed partial class GroupHeaderTemplateLoader
        {
            /// <summary>
            /// Wraps the grid in a ViewCell so it can serve as a list header cell; each call builds
            /// new views.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    Padding = new Thickness(8, 8, 16, 0),
                    ColumnSpacing = 8,
                    RowSpacing = 0
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The header row has a fixed height of 47 units, and the second row is 1 unit high
                // and holds only the divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(47) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var expandIconLabel = new Label
                {
                    Padding = new Thickness(8, 0, 0, 0),
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)FindResource("IconFontLabelStyle"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(expandIconLabel, 0);
                Grid.SetColumn(expandIconLabel, 0);
                // The icon glyph is produced from the group's IsExpand value by the converter
                // resource, so the icon follows the expanded state of each group.
                expandIconLabel.SetBinding(Label.TextProperty, new Binding("IsExpand", converter: (IValueConverter)FindResource("IsExpandToIconFontConverter")));
                grid.Children.Add(expandIconLabel);

                var keyLabel = new Label
                {
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(keyLabel, 0);
                Grid.SetColumn(keyLabel, 1);
                keyLabel.SetBinding(Label.TextProperty, new Binding("Key"));
                // This is a dynamic resource, so the key text color follows later changes to
                // PrimaryColor.
                keyLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                grid.Children.Add(keyLabel);

                var divider = new BoxView
                {
                    Style = (Style)FindResource("HorizontalDividerStyle"),
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            }

            private object FindResource(string key)
            {
                // Parents are searched in list order and the first match wins, so a nearer entry
                // hides an application-level one. Visual elements are checked through their
                // Resources, and dictionaries directly.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                            return elementValue;
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                            return dictionaryValue;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // A missing key gives null, so the Style and IValueConverter casts above get null
                // instead of throwing.
                return null;
            }
        }
    }
}
