/*
 * Builds, in code, the group header template for the stock list when it is grouped by assembly
 * date: a ViewCell holding a two-row grid with an expand/collapse icon, the group title and a
 * bottom divider. Styles and converters come from FindStaticResource, which looks in the page's
 * resources before the application's.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	public partial class StockListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// Page-level Resources are checked first, so a page entry overrides an application entry
        /// with the same key.
        /// </summary>
        object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        object LoadAssemblyDateTemplate()
	    {
	        var iconLabel = new Label
	        {
	            FontSize = 24,
	            HorizontalOptions = LayoutOptions.Start,
	            Style = (Style) FindStaticResource("IconFontLabelStyle")
	        };
	        Grid.SetRow(iconLabel, 0);
	        Grid.SetColumn(iconLabel, 0);
	        // The icon text follows the group's IsExpand value through the converter, so the glyph
	        // changes as the group expands or collapses.
	        iconLabel.SetBinding(Label.TextProperty, new Binding("IsExpand", BindingMode.Default, (IValueConverter) FindStaticResource("IsExpandToIconFontConverter")));

	        var groupLabel = new Label
	        {
	            FontAttributes = FontAttributes.Bold,
	            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
	            VerticalTextAlignment = TextAlignment.Center
	        };
	        Grid.SetRow(groupLabel, 0);
	        Grid.SetColumn(groupLabel, 1);
	        // The path "." passes the whole binding context to the converter, with "AssemblyDate"
	        // as its parameter.
	        groupLabel.SetBinding(Label.TextProperty, new Binding(".", BindingMode.Default, (IValueConverter) FindStaticResource("StockListGroupConverter"), "AssemblyDate"));
	        // A dynamic resource, unlike the styles above, which are read once, lets the title
	        // color follow later changes to PrimaryColor.
	        groupLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

	        var divider = new BoxView
	        {
	            Style = (Style) FindStaticResource("HorizontalDividerStyle"),
	            VerticalOptions = LayoutOptions.End
	        };
	        Grid.SetRow(divider, 1);
	        Grid.SetColumn(divider, 0);
	        Grid.SetColumnSpan(divider, 4);

	        // The rows give a 47-unit header row plus a 1-unit divider row.
	        var grid = new Grid
	        {
	            Padding = new Thickness(16, 0),
	            ColumnSpacing = 8,
	            RowSpacing = 0,

	            ColumnDefinitions =
	            {
	                new ColumnDefinition { Width = new GridLength(24) },
	                new ColumnDefinition { Width = GridLength.Star },
	            },

	            RowDefinitions =
	            {
	                new RowDefinition { Height = new GridLength(47) },
	                new RowDefinition { Height = new GridLength(1) }
	            }
	        };
	        grid.Children.Add(iconLabel);
	        grid.Children.Add(groupLabel);
	        grid.Children.Add(divider);

	        return new ViewCell
	        {
	            View = grid
	        };
        }
	}
}
