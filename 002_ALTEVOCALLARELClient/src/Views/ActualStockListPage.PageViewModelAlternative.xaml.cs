/*
 * Passes the page's lifecycle events on to its bound view model: on disappearing or on Prism
 * destruction, a view model implementing IDestructiblePageViewModel is notified.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using ViewModels.Abstractions;
using ViewModels.Stock;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActualStockListPage : ContentPage, IDestructible
    {
        public ActualStockListPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // Any other binding context is skipped.
            if (BindingContext is IDestructiblePageViewModel Page)
                Page.OnDisappearing();

            base.OnDisappearing();
        }

        public void Destroy()
        {
            if (BindingContext is IDestructiblePageViewModel Page)
                Page.OnDestroy();

            // Optimized mode lets the runtime skip collection; pending finalizers then run, and
            // the generation-0 pass can reclaim what they released.
            System.GC.Collect(1, GCCollectionMode.Optimized);
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect(0, GCCollectionMode.Optimized);
        }
    }
}
