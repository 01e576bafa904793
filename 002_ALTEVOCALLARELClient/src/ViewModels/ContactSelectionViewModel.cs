/*
 * Lets the user pick one contact from a list passed in by navigation, or type a full name instead,
 * and returns the choice to the previous page. OnNavigatedTo reads optional ContactSelectionParams
 * and runs LoadItemsCommand, which sets the entry label and placeholder and fills the list with
 * the supplied contacts, all unselected. Selection lives on each contact's IsSelected flag, and
 * SelectedContact, CanEditContactName and the continue button's enabled state are derived from it.
 * ContinueCommand navigates back with a ContactSelectionResult holding either the selected contact
 * or the typed name.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ContactSelectionViewModel : BaseListViewModel<IContact>
    {
        #region Private fields

        private ContactSelectionParams contactSelectionParams;
        private string _contactEntryText;
        private string _contactEntryPlaceholder;
        private string _contactEntryLabel;

        private DelegateCommand _cancelCommand;
        private DelegateCommand _continueCommand;

        #endregion Private fields

        #region Public properties

        public override ObservableCollectionExt<IContact> Items { get => _items; set => SetProperty(ref _items, value); }

        /// <summary>
        /// The typed name can be edited only while no contact is selected. OnItemSelectionChanged
        /// raises this property so the entry field updates.
        /// </summary>
        public bool CanEditContactName => SelectedContact == null;

        private ObservableCollectionExt<IContact> _items = new ObservableCollectionExt<IContact>();

        public string ContactEntryText
        {
            get => _contactEntryText;
            set => SetProperty(ref _contactEntryText, value);
        }

        public string ContactEntryPlaceholder
        {
            get => _contactEntryPlaceholder;
            set => SetProperty(ref _contactEntryPlaceholder, value);
        }

        public string ContactEntryLabel
        {
            get => _contactEntryLabel;
            set => SetProperty(ref _contactEntryLabel, value);
        }

        /// <summary>
        /// This is computed on every read from the first item with IsSelected set, so if several
        /// are set, the earliest in list order wins. It is null when none is selected.
        /// </summary>
        public IContact SelectedContact => Items.FirstOrDefault(t => t.IsSelected);

        #endregion Public properties

        #region Construction

        public ContactSelectionViewModel(BaseServices baseServices, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            SortGroupId = PredefinedSortGroup.SortGroupContactsId;
            // This works like the contact list search but checks only first and last name. A null
            // or empty search text matches all contacts.
            SearchPredicate = t => (string.IsNullOrEmpty(SearchText) || t.FirstName.ToLowerSafe().Contains(SearchText.ToLower()) || t.LastName.ToLowerSafe().Contains(SearchText.ToLower()));
        }
        #endregion Construction
        #region Commands

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactSelectionViewModel)} - Cancel");
            await NavigationService.NavigateBackAsync();
        }));

        /// <summary>
        /// The button is enabled when a contact is selected or a name has been typed.
        /// ObservesProperty re-checks this when ContactEntryText or SelectedContact raise a change,
        /// and SelectedContact is raised from OnItemSelectionChanged.
        /// </summary>
        public DelegateCommand ContinueCommand => _continueCommand ?? (_continueCommand = new DelegateCommand(async () => await _ContinueCommandExecute(), _CanContinue).ObservesProperty(() => ContactEntryText)
                                                                                                                                          .ObservesProperty(() => SelectedContact));

        private bool _CanContinue()
        {
            return SelectedContact != null || !string.IsNullOrEmpty(ContactEntryText);
        }

        private async Task _ContinueCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactSelectionViewModel)} - Continue");

            var result = new ContactSelectionResult();

            // A selected contact takes priority over typed text. Only one of the two result fields
            // is set; the other keeps its default.
            if (SelectedContact == null)
            {
                result.ContactFullName = ContactEntryText;
            }
            else
            {
                result.SelectedContact = SelectedContact;
            }

            await NavigationService.NavigateBackAsync(result);
        }

        #endregion Commands

        #region Item Selection

        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();

            // SelectedContact and CanEditContactName are computed properties with no setter, so
            // their change notifications must be raised by hand after every selection change.
            RaisePropertyChanged(nameof(Items));
            RaisePropertyChanged(nameof(SelectedContact));
            RaisePropertyChanged(nameof(CanEditContactName));
        }

        #endregion Item Selection

        #region Lifecycle

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            contactSelectionParams = NavigationService.GetParameterValue<ContactSelectionParams>(parameters);

            LoadItemsCommand.Execute();
        }

        public override Task LoadItemsCommandExecuteAsync()
        {
            // Without params, the label and placeholder fall back to the localized full-name text.
            // With params, the caller's texts are used, and the list is replaced only when a
            // non-empty contact list is supplied; otherwise the current items stay.
            if (contactSelectionParams == null)
            {
                ContactEntryPlaceholder = Localizer.GetText("Lbl_FullName");
                ContactEntryLabel = Localizer.GetText("Lbl_FullName");
            }
            else
            {
                ContactEntryPlaceholder = contactSelectionParams.ContactEntryPlaceholder;
                ContactEntryLabel = contactSelectionParams.ContactEntryLabel;

                if (contactSelectionParams.Contacts != null && contactSelectionParams.Contacts.Any())
                {
                    Items.Clear();

                    foreach (var item in contactSelectionParams.Contacts)
                    {
                        // IsSelected is cleared on the caller's own contact objects, so a reopened
                        // picker starts with nothing selected, and the caller's instances are
                        // changed too.
                        item.IsSelected = false;
                    }

                    Items.Reset(contactSelectionParams.Contacts);
                }
            }

            // All the work above is synchronous. A completed task satisfies the async base
            // signature.
            return Task.CompletedTask;
        }
        #endregion Lifecycle

        public override void Destroy()
        {
            _cancelCommand = null;
            _continueCommand = null;

            base.Destroy();
        }
    }
}
