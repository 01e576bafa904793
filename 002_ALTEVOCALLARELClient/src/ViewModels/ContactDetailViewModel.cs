/*
 * Shows one contact and offers actions on it: calling its mobile or phone number, texting,
 * emailing, and opening a map or directions to its address. OnNavigatedTo fills Contact from an
 * IContact navigation parameter. If none is passed, it looks up a contact code string through the
 * contact service. The contact and map services are wrapped in Lazy, so each is resolved only when
 * a command or lookup first uses it.
 */
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ContactDetailViewModel : BaseViewModel
    {
        private readonly Lazy<IContactService> _contactService;
        private readonly Lazy<IMapService> _mapService;

        #region Private fields

        private DelegateCommand _callMobile;
        private DelegateCommand _callPhone;
        private DelegateCommand _smsContact;
        private DelegateCommand _emailContact;
        private DelegateCommand _openMap;
        private DelegateCommand _openDirections;

        /// <summary>
        /// Contact starts as an empty object, so bindings and the FullAddress checks on the map
        /// commands have something to read before navigation supplies a real contact.
        /// </summary>
        private IContact _contact = new Contact();

        #endregion Private fields

        #region Public properties

        public IContact Contact
        {
            get => _contact;
            set => SetProperty(ref _contact, value);
        }

        public DelegateCommand CallMobile => _callMobile ?? (_callMobile = new DelegateCommand(async () => await _CallMobileExecute()));
        public DelegateCommand CallPhone => _callPhone ?? (_callPhone = new DelegateCommand(async () => await _CallPhoneExecute()));
        public DelegateCommand SmsContact => _smsContact ?? (_smsContact = new DelegateCommand(async () => await SmsContactExecute()));
                                                                                                                                                public DelegateCommand EmailContact => _emailContact ?? (_emailContact = new DelegateCommand(_EmailContactExecute));

        /// <summary>
        /// The map command is enabled only when FullAddress is neither null nor empty.
        /// ObservesProperty re-runs that check when the observed property raises a change, so the
        /// button turns on once an address arrives. OpenDirections uses the same rule.
        /// </summary>
        public DelegateCommand OpenMap => _openMap ?? (_openMap = new DelegateCommand(async () => await _OpenMapExecute(), () => !string.IsNullOrEmpty(Contact.FullAddress)).ObservesProperty(() => Contact.FullAddress));
        public DelegateCommand OpenDirections => _openDirections ?? (_openDirections = new DelegateCommand(async () => await _OpenDirectionsExecute(), () => !string.IsNullOrEmpty(Contact.FullAddress)).ObservesProperty(() => Contact.FullAddress));
        #endregion Public properties

        #region Construction

        /// <summary>
        /// Null services are rejected at construction with ArgumentNullException. Because they are
        /// Lazy, the actual service instances are still created only on first Value access.
        /// </summary>
        public ContactDetailViewModel( BaseServices baseServices, Lazy<IContactService> contactService, Lazy<IMapService> mapService):base(baseServices)
        {
            _contactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            _mapService = mapService ?? throw new ArgumentNullException(nameof(mapService));
        }

        #endregion Construction

        #region Commands

        /// <summary>
        /// Native SMS is tried first. If the contact cannot take SMS but its mobile number can be
        /// used with Skype, a Skype chat opens instead. If neither works, the command does nothing.
        /// </summary>
        private async Task SmsContactExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactDetailViewModel)} - SMS contact");

            if (_contactService.Value.CanSms(Contact))
            {
                await _contactService.Value.ComposeSmsAsync(Contact);
            }
            else if (_contactService.Value.CanSkype(Contact.Mobile))
            {
                await _contactService.Value.SkypeAsync(Contact.Mobile, SkypeActionTypeEnum.Chat);
            }
        }

        private async Task _CallMobileExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactDetailViewModel)} - Call contact with mobile number");
            // DialToEnum picks which of the contact's numbers the service dials. This command uses
            // Mobile; _CallPhoneExecute uses Phone.
            await _contactService.Value.CallAsync(Contact, DialToEnum.Mobile);
        }

        private async Task _CallPhoneExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactDetailViewModel)} - Call contact with phone number");
            await _contactService.Value.CallAsync(Contact, DialToEnum.Phone);
        }

        private void _EmailContactExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactDetailViewModel)} - Email contact");
            _contactService.Value.Email(Contact);
        }

        private async Task _OpenMapExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactDetailViewModel)} - Open map with full address");
            // The full address string is handed to the map service as a search query, not as
            // coordinates.
            await _mapService.Value.SearchOnMapAsync(Contact.FullAddress);
        }

        private async Task _OpenDirectionsExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactDetailViewModel)} - Open directions with full address");
            await _mapService.Value.OpenDirectionsAsync(Contact.FullAddress);
        }

        #endregion Commands

        #region Lifecycle

        /// <summary>
        /// The override returns void, so the code lookup finishes after OnNavigatedTo has returned.
        /// Until it completes, the page may show the empty placeholder contact.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            var param = NavigationService.GetParameterValue<IContact>(parameters);
            if (param != null)
            {
                Contact = param;
            }
            else
            {
                // This is the fallback when no contact object was passed: the parameter is read as
                // a code string. A null or empty code, or a lookup that returns null, leaves the
                // current Contact unchanged.
                var contactCode = NavigationService.GetParameterValue<string>(parameters);

                if (!contactCode.IsNullOrEmpty())
                {
                    var conResult = await _contactService.Value.GetContactAsync(contactCode);
                    if (conResult != null)
                    {
                        Contact = conResult;
                    }
                }
            }
        }

        public override void Destroy()
        {
            // The cached commands are dropped so their getters would build new ones if read after
            // Destroy.
            _openDirections = null;
            _openMap = null;
            _smsContact = null;
            _callPhone = null;
            _callMobile = null;

            base.Destroy();
        }

        #endregion Lifecycle
    }
}
