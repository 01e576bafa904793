/*
 * Shows one contact in a popup and offers actions on it: opening its detail page, emailing it, or
 * calling its mobile or phone number. The contact arrives as a navigation parameter in
 * OnNavigatedTo. The call and email actions log the activity, ask the base CloseCommand to
 * navigate back and then hand the contact to the contact service. That service is created lazily
 * on first use.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class ContactPopupViewModel : BasePopupViewModel
    {
        #region --- Private fields ---

        /// <summary>
        /// Lazy, so the contact service is only constructed when a call or email command first
        /// reads Value.
        /// </summary>
        readonly Lazy<IContactService> _contactService;

        #endregion


        #region --- Propertues ---

        IContact _contact;
        public IContact Contact
        {
            get => _contact;
            set
            {
                SetProperty(ref _contact, value);
            }
        }

        #endregion

        #region --- Commands ---

        DelegateCommand _openDetailCommand;
        public DelegateCommand OpenDetailCommand =>
            _openDetailCommand ?? (_openDetailCommand = new DelegateCommand(_OpenDetailCommandExecute));

        DelegateCommand _emailContactCommand;
        public DelegateCommand EmailContactCommand =>
            _emailContactCommand ?? (_emailContactCommand = new DelegateCommand(_EmailContactCommandExecute));

        DelegateCommand _callMobileCommand;
        public DelegateCommand CallMobileCommand =>
            _callMobileCommand ?? (_callMobileCommand = new DelegateCommand(_CallMobileCommandExecute));

        DelegateCommand _callPhoneCommand;
        public DelegateCommand CallPhoneCommand =>
            _callPhoneCommand ?? (_callPhoneCommand = new DelegateCommand(_CallPhoneCommandExecute));

        #endregion

        public ContactPopupViewModel(BaseServices baseServices, Lazy<IContactService> contactService) : base(baseServices)
        {
            Ensure.NotNull(contactService, null);

            _contactService = contactService;
        }

        #region --- Commands executions ---

        private void _OpenDetailCommandExecute()
        {
            // Navigation starts without being awaited and without closing the popup first.
            NavigationService.NavigateToAsync<IContact>("ContactDetailPage", Contact);
        }

        private void _CallMobileCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ContactPopupViewModel - Call contact with mobile number");
            // Neither the back navigation nor CallAsync is awaited, so dialing starts without
            // waiting for the popup to close.
            CloseCommand.Execute();
            _contactService.Value.CallAsync(Contact, DialToEnum.Mobile);
        }

        private void _CallPhoneCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ContactPopupViewModel - Call contact with phone number");
            CloseCommand.Execute();
            _contactService.Value.CallAsync(Contact, DialToEnum.Phone);
        }

        private void _EmailContactCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ContactPopupViewModel - Email contact");

            // iOS need to be closed later
            if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.iOS)
            {
                CloseCommand.Execute();
            }

            // On iOS this runs while the popup is still open, because CloseCommand is skipped
            // there.
            _contactService.Value.Email(Contact);
        }

        #endregion

        #region --- Override ---

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            var contact = NavigationService.GetParameterValue<IContact>(parameters);
            // A missing contact parameter leaves any earlier Contact untouched, so the commands
            // then act on that contact or on null.
            if (contact == null)
            {
                return;
            }

            Contact = contact;
        }

        #endregion
    }
}
