/*
 * Builds, in code, the item template for a material drop-down list, and resolves the named styles
 * its labels use. Each item shows its bound Number in bold in the first row. Below it, Volume and
 * VolumeUnit sit side by side in a smaller font. Styles are looked up by key, first in the page's
 * resources and then in the application's.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MaterialEditPage : BaseBackNavigationPage
    {
        private DataTemplate CreateMaterialItemTemplate()
        {
            // The factory runs once for each item the list creates, so every item gets its own
            // label and layout instances and calls FindStyle again.
            return new DataTemplate(() =>
            {
                var numberLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = FindStyle("DropDownItemPrimaryLabelStyle")
                };
                // Bindings use property paths on each item's binding context, so the bound item
                // must expose Number, Volume and VolumeUnit.
                numberLabel.SetBinding(Label.TextProperty, "Number");

                var numberStack = new StackLayout
                {
                    Spacing = 2d,
                    Margin = new Thickness(6d, 6d, 6d, 0d),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Grid row and column are attached properties, set before the stack is added; both
                // stacks share column 0 and differ only by row.
                Grid.SetRow(numberStack, 0);
                Grid.SetColumn(numberStack, 0);
                numberStack.Children.Add(numberLabel);

                var volumeLabel = new Label
                {
                    FontSize = 10d,
                    Style = FindStyle("DropDownItemSecondaryLabelStyle")
                };
                volumeLabel.SetBinding(Label.TextProperty, "Volume");

                var volumeUnitLabel = new Label
                {
                    FontSize = 10d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = FindStyle("DropDownItemSecondaryLabelStyle")
                };
                volumeUnitLabel.SetBinding(Label.TextProperty, "VolumeUnit");

                var volumeStack = new StackLayout
                {
                    Margin = new Thickness(6d, 2d, 6d, 0d),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(volumeStack, 1);
                Grid.SetColumn(volumeStack, 0);
                volumeStack.Children.Add(volumeLabel);
                volumeStack.Children.Add(volumeUnitLabel);

                var itemGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Both rows are auto-sized, so each row is as tall as its stack.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The auto column holds both stacks; the star column is empty and takes up the
                // remaining width.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemGrid.Children.Add(numberStack);
                itemGrid.Children.Add(volumeStack);

                var rootGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The single star column stretches the inner grid across the full item width.
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                rootGrid.Children.Add(itemGrid);

                return rootGrid;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked first, so a page-level style overrides an application
            // style with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;
            // A value found under the key that is not a Style becomes null through the `as` cast,
            // and the label keeps its default look.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;
            return null;
        }
    }
}
