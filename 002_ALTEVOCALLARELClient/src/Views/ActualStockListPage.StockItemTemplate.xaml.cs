/*
 * Builds the row template for the actual stock list page, where each row is a vertical stack
 * holding a three-column grid followed by a divider. The grid shows the item number, the stock
 * quantity and the unit, bound to Number, StockQuantity and QuantityUnit on the row's binding
 * context. Font sizes and the divider style are read once per row through FindStaticResource,
 * which looks in page resources before application resources. Text colors are set as dynamic
 * resources instead, so they follow later changes to PrimaryTextColor.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    ///     Stránka pre zobrazenie názvov zoznamov skutočných stavov
    /// </summary>
    public partial class ActualStockListPage : ContentPage
    {
        #region Implementácia súkromných metód triedy

        /// <summary>
        ///     Vytvorí šablónu pre zobrazenie prvku zoznamu skutočného stavu
        /// </summary>
        /// <returns>Šablóna prvku zoznamu</returns>
        private DataTemplate CreateStockItemTemplate()
        {
            // The factory runs for every row the list creates, so each row gets its own controls
            // and its own resource lookups.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(16, 5, 0, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var itemGrid = new Grid();
                // Column 0 takes the width left after the two Auto columns fit their content, so a
                // long number is cut at the tail instead of pushing quantity and unit out of the
                // row.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Číslo položky
                var numberLabel = new Label
                {
                    FontSize = (double)FindStaticResource("ListItemFirstLineFontSize"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                numberLabel.SetBinding(Label.TextProperty, "Number");
                numberLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                // No column is set on this label, so it stays in column 0.
                itemGrid.Children.Add(numberLabel);

                // Množstvo na sklade
                var quantityLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(quantityLabel, 1);
                quantityLabel.SetBinding(Label.TextProperty, "StockQuantity");
                quantityLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                // Unboxing to double needs the key to exist as a double in page or application
                // resources, because a null lookup result makes this cast throw.
                quantityLabel.FontSize = (double)FindStaticResource("ListItemFirstLineFontSize");
                quantityLabel.VerticalTextAlignment = TextAlignment.Center;
                itemGrid.Children.Add(quantityLabel);

                // Merná jednotka
                var unitLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MinimumWidthRequest = 40
                };
                Grid.SetColumn(unitLabel, 2);
                unitLabel.SetBinding(Label.TextProperty, "QuantityUnit");
                unitLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                unitLabel.FontSize = (double)FindStaticResource("ListItemFirstLineFontSize");
                unitLabel.VerticalTextAlignment = TextAlignment.Center;
                itemGrid.Children.Add(unitLabel);

                itemLayout.Children.Add(itemGrid);

                // Oddeľovač prvkov
                var divider = new BoxView();
                divider.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("Parent.BindingContext.HasContactPerson"));
                // Unlike the font-size casts, a missing style key gives a null Style here rather
                // than an exception.
                divider.Style = (Style)FindStaticResource("HorizontalDividerStyle");
                itemLayout.Children.Add(divider);

                return itemLayout;
            });
        }

        /// <summary>
        ///     Vyhľadá statický zdroj podľa kľúča v zdrojoch stránky a aplikácie
        /// </summary>
        /// <param name="key">Kľúč zdroja</param>
        /// <returns>Nájdený zdroj alebo null</returns>
        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page key shadows an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Null is returned when neither dictionary exists or neither holds the key.
            return null;
        }
        #endregion
    }
}
