/*
 * Builds in code the row shown for one batch entry in the stock list. The row is a horizontal
 * StackLayout of five labels: a localized caption, a colon, the bound batch number, the bound
 * quantity and the bound unit. Font sizes, colors and the converter are looked up through
 * FindResource, which checks the page's own resources before the application's. Colors set with
 * SetDynamicResource follow later changes to those resources, while the font size is read once
 * when the row is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using ALTEVO.CALLAREL.Client.Localization;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class StockListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// Each call builds a new set of controls, so no row shares a label with another.
        /// </summary>
        private object LoadBatchItemTemplate()
        {
            var batchRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var batchCaption = new Label
            {
                FontSize = (double)FindResource("ListItemSecondLineFontSize"),
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The localize extension is used outside XAML by calling ProvideValue with no service
            // provider, and the binding it returns supplies the caption text.
            batchCaption.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Lbl_BatchNumber" }).ProvideValue(null));
            batchCaption.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            batchRow.Children.Add(batchCaption);

            var separator = new Label
            {
                FontSize = (double)FindResource("ListItemSecondLineFontSize"),
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = ":"
            };
            separator.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            batchRow.Children.Add(separator);

            var batchNumber = new Label
            {
                FontSize = (double)FindResource("ListItemSecondLineFontSize"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Binding paths resolve against whatever binding context the row is given, presumably
            // the batch item.
            batchNumber.SetBinding(Label.TextProperty, new Binding("BatchNumber"));
            batchNumber.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            batchRow.Children.Add(batchNumber);

            var batchQuantity = new Label
            {
                FontSize = (double)FindResource("ListItemSecondLineFontSize"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            batchQuantity.SetBinding(Label.TextProperty, new Binding("BatchStockQuantity"));
            // The quantity's color comes from the item's IsBatchMaterialMissing flag through the
            // converter rather than a theme key, so it changes when that flag changes.
            batchQuantity.SetBinding(Label.TextColorProperty,
                new Binding("IsBatchMaterialMissing",
                    converter: (IValueConverter)FindResource("StockListIsMaterialMissingBoolToColorConverter")));
            batchQuantity.VerticalTextAlignment = TextAlignment.Center;
            // With StartAndExpand on the batch number, the leftover width is shared and the
            // quantity and unit are pushed toward the right edge.
            batchQuantity.HorizontalOptions = LayoutOptions.EndAndExpand;
            batchRow.Children.Add(batchQuantity);

            var quantityUnit = new Label
            {
                FontSize = (double)FindResource("ListItemSecondLineFontSize"),
                Margin = new Thickness(2, 0, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            quantityUnit.SetBinding(Label.TextProperty, new Binding("QuantityUnit"));
            quantityUnit.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            batchRow.Children.Add(quantityUnit);

            return batchRow;
        }

        /// <summary>
        /// A key found in neither dictionary makes the application indexer throw
        /// KeyNotFoundException, and callers' casts throw if the stored value has another type.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
