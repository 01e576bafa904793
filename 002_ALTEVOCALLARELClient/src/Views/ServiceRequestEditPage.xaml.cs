/*
 * Clears the customer, reference order, system and contact picked for a service request, and opens
 * the matching picker when one of their entries gains focus. Each clear handler nulls the field
 * both on the view model's Item and on the view model's own property, so the edited record and the
 * bound fields agree. Each focus handler first passes through a shared one-second guard that
 * records the last accepted time in _timestamp and hides the keyboard, then runs the matching
 * selection command.
 */
using System;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestEditPage : BaseBackNavigationPage
    {
        /// <summary>
        /// Time of the last focus event that was allowed to open a picker; it starts at
        /// DateTime.MinValue, so the first focus always passes.
        /// </summary>
        private DateTime _timestamp;
        private const int Delay = 100;
        public ServiceRequestEditPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true on every path, so the platform never does its own back navigation.
        /// GoBackCommand runs only when the view model is bound, NeedOverrideSoftBackButton is set
        /// and the command can execute.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as ServiceRequestEditViewModel;
            if (vm != null && NeedOverrideSoftBackButton &&
                vm.GoBackCommand.CanExecute())
            {
                vm.GoBackCommand.Execute();
            }

            return true;
        }

        private void ClearCustomer_OnClicked(object sender, EventArgs e)
        {
            if (BindingContext is ServiceRequestEditViewModel vm)
            {
                // Item may be null, so only the view model properties are cleared in that case.
                if (vm.Item != null)
                {
                    vm.Item.CustomerId = null;
                    vm.Item.CustomerName = null;
                }

                vm.CustomerId = null;
                vm.CustomerName.Value = null;
            }
        }

        private void ClearReferenceOrder_OnClicked(object sender, EventArgs e)
        {
            if (BindingContext is ServiceRequestEditViewModel vm)
            {
                if (vm.Item != null)
                {
                    vm.Item.OrderReference = null;
                }

                vm.ReferenceOrder = null;
            }
        }
        private void ClearSystem_OnClicked(object sender, EventArgs e)
        {
            if (BindingContext is ServiceRequestEditViewModel vm)
            {
                if (vm.Item != null)
                {
                    vm.Item.SystemId = null;
                    vm.Item.SystemName = null;
                }

                vm.SystemId = null;
                vm.SystemName.Value = null;
            }
        }

        private void ClearContact_OnClicked(object sender, EventArgs e)
        {
            if (BindingContext is ServiceRequestEditViewModel vm)
            {
                if (vm.Item != null)
                {
                    vm.Item.ContactId = null;
                    vm.Item.ContactName = null;
                }

                vm.ContactId = null;
                vm.ContactName = null;
            }
        }

        private void CustomerEntry_OnFocused(object sender, FocusEventArgs e)
        {
            // Drops a focus that arrives within one second of the last accepted one. For example,
            // focus accepted at 10.0 s, then 10.6 s returns early, and 11.2 s runs the command and
            // resets the timestamp.
            if (CheckTimestampAndExit(sender))
            {
                return;
            }

            if (BindingContext is ServiceRequestEditViewModel vm)
                vm.SelectCustomerCommand.Execute();
        }
        private void ReferenceEntry_OnFocused(object sender, FocusEventArgs e)
        {
            if (CheckTimestampAndExit(sender))
            {
                return;
            }

            if (BindingContext is ServiceRequestEditViewModel vm)
                vm.SelectReferenceOrderCommand.Execute();
        }

        private void SystemEntry_OnFocused(object sender, FocusEventArgs e)
        {
            if (CheckTimestampAndExit(sender))
            {
                return;
            }

            if (BindingContext is ServiceRequestEditViewModel vm)
                vm.SelectSystemCommand.Execute();
        }

        private void ContactEntry_OnFocused(object sender, FocusEventArgs e)
        {
            if (CheckTimestampAndExit(sender))
            {
                return;
            }

            if (BindingContext is ServiceRequestEditViewModel vm)
                vm.SelectContactCommand.Execute();
        }

        private bool CheckTimestampAndExit(object sender)
        {
            // A rejected focus does not update _timestamp, so the window is measured from the last
            // accepted focus.
            if (DateTime.Now - _timestamp < TimeSpan.FromSeconds(1))
            {
                // The keyboard is hidden on both paths, so an entry meant only to open a picker is
                // not left open for typing.
                _hideKeyboard(sender);
                return true;
            }

            _timestamp = DateTime.Now;
            _hideKeyboard(sender);
            return false;
        }
        private void _hideKeyboard(object sender)
        {
            // On iOS the entry keeps focus; on other platforms Unfocus removes it.
            if (Device.RuntimePlatform == Device.iOS)
                return;

            (sender as VisualElement)?.Unfocus();
        }
    }
}
