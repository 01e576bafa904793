/*
 * Builds in code the header row for one group in the working-time list, with an expand icon and
 * the group's key on a 47-unit row over a 1-unit divider row. Bindings resolve against the group
 * object, reading its IsExpand and Key properties. GetStaticResource supplies the styles and the
 * converter.
 */
namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class WorkingTimeListContentView : Xamarin.Forms.ContentView, Prism.Navigation.IDestructible
    {
        private object LoadGroupHeaderTemplate()
        {
            // Extra right padding of 16 against 8 on the left keeps the key text off the trailing
            // edge.
            var grid = new Xamarin.Forms.Grid
            {
                Padding = new Xamarin.Forms.Thickness(8.0, 0.0, 16.0, 0.0),
                ColumnSpacing = 8.0,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                RowSpacing = 0.0
            };
            // Both columns size to their content, so the icon column takes only the glyph's width.
            grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
            grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
            // The fixed 47-unit row plus the 1-unit divider row give each header a total height of
            // 48.
            grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(47.0) });
            grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1.0) });

            var expandIconLabel = new Xamarin.Forms.Label
            {
                Padding = new Xamarin.Forms.Thickness(8.0, 0.0, 0.0, 0.0),
                FontSize = 24.0,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                Style = (Xamarin.Forms.Style)GetStaticResource("IconFontLabelStyle"),
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center
            };
            Xamarin.Forms.Grid.SetRow(expandIconLabel, 0);
            Xamarin.Forms.Grid.SetColumn(expandIconLabel, 0);
            // The converter turns the group's IsExpand value into an icon-font glyph, so the icon
            // follows expand and collapse changes.
            expandIconLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("IsExpand", converter: (Xamarin.Forms.IValueConverter)GetStaticResource("IsExpandToIconFontConverter")));
            grid.Children.Add(expandIconLabel);

            var keyLabel = new Xamarin.Forms.Label
            {
                FontSize = 16.0,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center
            };
            Xamarin.Forms.Grid.SetRow(keyLabel, 0);
            Xamarin.Forms.Grid.SetColumn(keyLabel, 1);
            keyLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Key"));
            // A dynamic resource, unlike a static lookup, updates the text colour if PrimaryColor
            // is replaced at runtime.
            keyLabel.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "PrimaryColor");
            grid.Children.Add(keyLabel);

            var divider = new Xamarin.Forms.BoxView
            {
                Style = (Xamarin.Forms.Style)GetStaticResource("HorizontalDividerStyle"),
                VerticalOptions = Xamarin.Forms.LayoutOptions.End
            };
            Xamarin.Forms.Grid.SetRow(divider, 1);
            Xamarin.Forms.Grid.SetColumn(divider, 0);
            Xamarin.Forms.Grid.SetColumnSpan(divider, 4);
            grid.Children.Add(divider);

            return grid;
        }

        /// <summary>
        /// Looks in this view's resources first, so a local entry overrides an application-wide one
        /// with the same key; returns null when neither dictionary has the key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Xamarin.Forms.Application.Current?.Resources != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
