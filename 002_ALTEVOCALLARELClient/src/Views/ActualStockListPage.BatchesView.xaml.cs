/*
 * Builds in code the batch section of the actual stock list page: a container whose visibility
 * follows the bound Batches value through a converter, a localized caption, and an inner stack
 * that generates one child per batch from a template. The page also forwards Destroy to its
 * binding context, and resolves static resources from its own dictionary before the application's.
 */
using ALTEVO.CALLAREL.Common.Entities.Nesting;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActualStockListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// Yields null when the binding context is not an ActualStockListViewModel.
        /// </summary>
        private ActualStockListViewModel Vm => BindingContext as ActualStockListViewModel;

        public ActualStockListPage()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            // Only a binding context that implements IDestructible is destroyed; any other context
            // is left alone.
            if (BindingContext is IDestructible vm)
            {
                vm.Destroy();
            }
        }

        private View CreateBatchesView()
        {
            var batchesContainer = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Vertical,
                Spacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            // A fresh scope per call keeps the name registered below local to this container, so
            // building the view more than once does not hit a duplicate-name error.
            var nameScope = new NameScope();
            NameScope.SetNameScope(batchesContainer, nameScope);

            // No Source is set, so Batches resolves against whatever binding context the container
            // inherits.
            batchesContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "Batches",
                Converter = (IValueConverter)GetStaticResource("BatchesToBoolConverter")
            });

            var batchNumberLabel = new Label
            {
                Margin = new Thickness(32, 0, -2, 0),
                FontSize = (double)GetStaticResource("ListItemSecondLineFontSize"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The extension is asked for its binding directly, with no service provider, and the
            // result is bound to the label text.
            var localizedText = ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Lbl_BatchNumber" }).ProvideValue(null);
            batchNumberLabel.SetBinding(Label.TextProperty, localizedText);
            batchNumberLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            batchesContainer.Children.Add(batchNumberLabel);

            var stackLayoutBatches = new StackLayout
            {
                Margin = new Thickness(16, 0, 0, 0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                StyleId = "StackLayoutBatches"
            };
            nameScope.RegisterName("StackLayoutBatches", stackLayoutBatches);
            stackLayoutBatches.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Batches"));
            // The template calls CreateBatchItemView to build the view for each element of
            // Batches.
            BindableLayout.SetItemTemplate(stackLayoutBatches, new DataTemplate(CreateBatchItemView));
            batchesContainer.Children.Add(stackLayoutBatches);

            return batchesContainer;
        }

        private object GetStaticResource(string key)
        {
            // Page resources take precedence; a key missing from both dictionaries makes the
            // application indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
