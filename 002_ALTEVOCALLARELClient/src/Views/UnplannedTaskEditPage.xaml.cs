/*
 * Supports an edit page for an unplanned task whose binding context is an
 * UnplannedTaskEditViewModel. The page listens for property changes on that view model. When
 * Contact, System or Customer becomes null, the matching combo box is cleared. When a combo box's
 * value is emptied, its selected item is set to null. The hardware back button runs the view
 * model's GoBackCommand instead of the default navigation.
 */
using System;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.Interface;
using Syncfusion.XForms.ComboBox;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UnplannedTaskEditPage : ContentPage, ISoftBackButtonHandlePage
    {
        private UnplannedTaskEditViewModel _context;

        public Action CustomBackButtonAction { get; set; }
        public bool NeedOverrideSoftBackButton => true;

        public UnplannedTaskEditPage()
		{
			InitializeComponent ();
        }

        /// <summary>
        /// Detaches from the previous view model before attaching to the new one, so a replaced
        /// context no longer drives this page's controls and the handler is never registered twice
        /// on the same instance.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (_context != null)
            {
                _context.PropertyChanged -= _context_PropertyChanged;
            }

            _context = this.BindingContext as UnplannedTaskEditViewModel;

            if (_context != null)
            {
                _context.PropertyChanged += _context_PropertyChanged;
            }
        }

        private void _context_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to null clears a control; a non-null value leaves the controls
            // untouched here.
            if(e.PropertyName == nameof(_context.Contact) && _context.Contact == null)
            {
                ContactAutoComplete.Clear();
                return;
            }
            if (e.PropertyName == nameof(_context.System) && _context.System == null)
            {
                AutoCompleteSystems.Clear();
                return;
            }
            if (e.PropertyName == nameof(_context.Customer) && _context.Customer == null)
            {
                AutoCompleteCustomers.Clear();                
            }
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = this.BindingContext as UnplannedTaskEditViewModel;
            if (viewModel != null && NeedOverrideSoftBackButton)
            {
                if(viewModel.GoBackCommand.CanExecute())
                    viewModel.GoBackCommand.Execute();
            }
            // Returning true consumes every press, so the default handler never pops the page;
            // leaving happens only when GoBackCommand can execute.
            return true;
        }

        private void AutoCompleteCustomers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var autoComplete = (CustomControls.CustomComboBox)sender;

            // An empty-string value resets the selected item to null, so the last chosen item does
            // not stay selected behind an empty box.
            if (e.Value as string == "")
            {
                autoComplete.SelectedItem = null;
            }
        }

        private void AutoCompleteSystems_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var autoComplete = (CustomControls.CustomComboBox)sender;

            if (e.Value as string == "")
            {
                autoComplete.SelectedItem = null;
            }
        }

        private void ContactAutoComplete_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var autoComplete = (CustomControls.CustomComboBox)sender;

            if (e.Value as string == "")
            {
                autoComplete.SelectedItem = null;
            }
        }
    }
}
