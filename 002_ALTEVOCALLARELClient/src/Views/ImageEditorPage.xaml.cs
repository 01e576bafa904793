/*
 * Hosts an image editor whose built-in header toolbar is hidden, so page buttons drive undo, redo,
 * reset, save and exit through the view model read from the binding context. A save with no stored
 * path first opens a file-name popup, and only a name that passes validation triggers the editor's
 * save. The save event hands the edited stream to the view model and cancels the editor's own
 * saving. On iOS, main-page gestures are turned off while this page is visible.
 */
#pragma warning disable SG0066
using System;
using System.ComponentModel;
using ALTEVO.CALLAREL.Client.ViewModels;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageEditorPage : ContentPage
    {
        ImageEditorViewModel? _vm;

        public ImageEditorPage()
        {
            InitializeComponent();
            // Read only once, right after the XAML is loaded; if the binding context is not an
            // ImageEditorViewModel, the field stays null.
            _vm = BindingContext as ImageEditorViewModel;
            editor.SetToolbarItemVisibility("reset,undo,redo,save", false);
            editor.ToolbarSettings.HeaderToolbarHeight = 0;
        }

        public void OnBackTapped(object sender, EventArgs e)
        {
            // The edited flag is copied before exiting so the view model can act on unsaved
            // changes.
            _vm!.IsImageChanged = editor.IsImageEdited;
            _vm.ExitCommand.Execute();
        }

        public void OnUndoTapped(object sender, EventArgs e)
        {
            editor.Undo();
        }

        public void OnRedoTapped(object sender, EventArgs e)
        {
            editor.Redo();
        }

        public void OnResetTapped(object sender, EventArgs e)
        {
            editor.Reset();
        }

        public void OnSaveTapped(object sender, EventArgs e)
        {
            if (_vm != null)
            {
                _vm.IsImageChanged = editor.IsImageEdited;

                // An empty path means the image has no name yet, so the user must enter one before
                // the editor saves.
                if (string.IsNullOrEmpty(_vm.ImagePath))
                {
                    _vm.UpdateFileName();
                    saveDialogPopup.IsVisible = true;
                    grid.IsVisible = true;
                }
                else
                {
                    editor.Save(null, new Size());
                }
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ImageEditorViewModel.SourceImage))
            {
                editor.Source = (sender as ImageEditorViewModel)?.SourceImage;
            }
        }

        private void OnImageSaving(object sender, ImageSavingEventArgs e)
        {
            // The view model takes the edited stream, and the editor's own saving is cancelled.
            _vm?.SaveImageCommand.Execute(e.Stream);
            e.Cancel = true;
            editor.Source = null;
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            _vm?.ValidateFileNameCommand.Execute();
            // Both a null view model and a failed validation leave the popup open and skip saving.
            if (_vm?.IsValid != true)
            {
                return;
            }

            editor.Save(null, new Size());
            saveDialogPopup.IsVisible = false;
            grid.IsVisible = false;
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            if (_vm != null)
            {
                // Clears the typed name so the next save opens the popup empty.
                _vm.ImageName.Value = null;
            }

            saveDialogPopup.IsVisible = false;
            grid.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == "iOS" && Application.Current.MainPage is MainPage mainPage)
            {
                mainPage.IsGestureEnabled = false;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.RuntimePlatform == "iOS" && Application.Current.MainPage is MainPage mainPage)
            {
                // Turns the gestures back on when the page goes away, undoing the change made in
                // OnAppearing.
                mainPage.IsGestureEnabled = true;
            }
        }
#pragma warning restore SG0066
    }
}
