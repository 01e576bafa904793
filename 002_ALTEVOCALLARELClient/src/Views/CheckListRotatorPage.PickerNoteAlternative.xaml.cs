/*
 * Copies the picker's selection and the note editor's text into the view model, but only when the
 * binding context is a CheckListRotatorPageViewModel. On Destroy it closes the root grid, detaches
 * the grid's binding, destroys the view model if it supports that, and clears the page's context.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListRotatorPage : BaseBackNavigationPage, IDestructible
    {
        public CheckListRotatorPage()
        {
            InitializeComponent();        

            // The selection is stored as the item's ToString text, or null when nothing is
            // selected. The assignment is queued onto the main thread.
            ItemPicker.SelectedIndexChanged += (object sender, EventArgs e) => 
            {
                if (BindingContext is ViewModels.CheckListRotatorPageViewModel viewModel)
                {
                    Device.BeginInvokeOnMainThread(
                       async () =>
                       {
                           viewModel.SelectedStringItem = ItemPicker.SelectedItem != null ? ItemPicker.SelectedItem.ToString() : null;
                       });
                }
            };
            // Each edit overwrites Note with the editor's full new text.
            NoteEditor.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (BindingContext is ViewModels.CheckListRotatorPageViewModel viewModel)
                {
                    Device.BeginInvokeOnMainThread(
                       async () =>
                       {
                           viewModel.Note = e.NewTextValue;
                       });
                }
            };
        }

        public void Destroy()
        {
            RootGrid?.CloseButtonTapped();
            RootGrid?.RemoveBinding(Grid.BindingContextProperty);

            // The context is read before it is cleared so that a destructible view model can still
            // be destroyed; clearing it afterwards releases the page's reference.
            var bc = BindingContext;
            if (bc is IDestructible destroyableVm)
                destroyableVm.Destroy();

            BindingContext = null;
        }

    }
}
