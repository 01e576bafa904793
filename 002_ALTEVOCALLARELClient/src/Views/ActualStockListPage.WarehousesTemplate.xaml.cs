/*
 * Builds the data template for a stock item's warehouse section and unsubscribes the page from
 * stock-change notifications when it is destroyed. The template stacks a localized caption above a
 * vertical list bound to the item's Warehouses collection, and each entry is rendered with the
 * caller's item template. Resources are looked up on the page first and then on the application.
 */
using ALTEVO.CALLAREL.Client.Enums;
using ALTEVO.CALLAREL.Client.Events;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Converter;
using ALTEVO.CALLAREL.Client.Services.DataService;
using ALTEVO.CALLAREL.Client.Services.EntitityService;
using ALTEVO.CALLAREL.Client.Services.ViewModelFactories;
using ALTEVO.CALLAREL.Client.Utilities;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    /// Interakční logika pro ActualStockListPage.xaml
    /// </summary>
    public partial class ActualStockListPage : ContentPage, IDestructible
    {
        public void Destroy()
        {
            //odhlásit by neměla tady ale ve ViewModelu u Disposing, ale pokud nechceme přepisovat všechny formuláře s custom view
            //pro fungování je nechat tady
            var pubSubEvent = StockItemListService.Instance.EventAggregator.GetEvent<PubSubEvent<StockChangedEvent>>();
            // Removes ReloadStock from StockChangedEvent on the shared StockItemListService
            // aggregator, so stock changes stop reaching this page.
            pubSubEvent.Unsubscribe(ReloadStock);
        }

        private DataTemplate CreateWarehousesTemplate(DataTemplate warehouseItemTemplate)
        {
            // The factory runs each time the template is realized, so every item gets its own
            // label and list.
            return new DataTemplate(() =>
            {
                var warehousesRow = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Orientation = StackOrientation.Vertical
                };

                var warehouseLabel = new Label
                {
                    Margin = new Thickness(32, 5, -2, 0),
                    FontSize = (double)GetResource("ListItemSecondLineFontSize"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Casting to IMarkupExtension<BindingBase> yields a binding to the localized
                // Lbl_Warehouse text instead of a fixed string. Null is passed because no XAML
                // service provider exists here.
                var textBinding = ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Lbl_Warehouse" }).ProvideValue(null);
                warehouseLabel.SetBinding(Label.TextProperty, textBinding);
                // A dynamic resource lets the colour change when SecondaryTextColor is replaced at
                // runtime.
                warehouseLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                warehousesRow.Children.Add(warehouseLabel);

                var warehousesList = new StackLayout
                {
                    Margin = new Thickness(16, 0, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                // Warehouses is resolved against each item's BindingContext, and the list adds one
                // child per element.
                warehousesList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Warehouses"));
                BindableLayout.SetItemTemplate(warehousesList, warehouseItemTemplate);
                warehousesRow.Children.Add(warehousesList);

                return warehousesRow;
            });
        }

        private object GetResource(string key)
        {
            // A key missing from both dictionaries makes the application lookup fail.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
