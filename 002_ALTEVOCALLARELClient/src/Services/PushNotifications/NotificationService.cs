/*
 * Registers the device with an Azure Notification Hub, using a per-platform template localized to
 * the current UI language and tagged with the current user's Id, and deletes that registration on
 * request. The hub registration ID is kept in preferences, so later runs reuse it instead of
 * querying the hub. Registration runs again when connectivity returns or the language changes. A
 * reconnect while the current user is the unknown user unregisters instead. Hub calls are skipped
 * while offline, and their exceptions are caught rather than passed to callers.
 */
using Microsoft.Azure.NotificationHubs;
using Microsoft.Azure.NotificationHubs.Messaging;
using Prism.Events;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using System.Threading;
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Extensions;

namespace ALTEVO.CALLAREL.Client.Services.PushNotifications
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Double braces are literal braces for String.Format, and {0} becomes the two-letter
        /// language code: culture de-DE yields the hub template expressions $(title_de) and
        /// $(message_de).
        /// </summary>
        private const string AndroidMessageTemplate = "{{\"message\":{{\"android\":{{\"data\":{{\"message\":\"$(message_{0})\",\"title\":\"$(title_{0})\"}}}}}}}}";

        private const string iOSMessageTemplate = "{{\"aps\":{{\"alert\" : {{\"title\" : \"$(title_{0})\", \"body\" : \"$(message_{0})\"}}}}}}";

        private const string UwpMessageTemplate =
            "<toast><visual><binding template=\"ToastGeneric\"><text hint-maxLines=\"1\">$(title_{0})</text><text>$(message_{0})</text></binding></visual></toast>";

        private const string NotificationHubAddress =
            "Endpoint=sb://notification-hub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>";

        private const string NotificationHubName = "<notification-hub-name>";

        private const string MainTemplateName = "MainNotificationTemplate";

        /// <summary>
        /// Preferences key under which the hub registration ID survives app restarts.
        /// </summary>
        private const string RegistrationIdKey = "__NHRegistrationId";

        private readonly Lazy<INotificationProvider> _notificationProvider;

        private readonly Lazy<IAnalyticLogger> _logger;

        private readonly IConnectivity _connectivity;

        private readonly IPreferences _preferences;

        private readonly IUserService _userService;

        private IEventAggregator EventAggr { get; }

        /// <summary>
        /// Every get and set goes straight to preferences. An absent key reads as an empty string,
        /// which the code treats as not registered.
        /// </summary>
        public string RegistrationId
        {
            get => _preferences.Get(RegistrationIdKey, string.Empty);
            set => _preferences.Set(RegistrationIdKey, value);
        }

        public NotificationService(
            Lazy<INotificationProvider> notificationProvider,
            Lazy<IAnalyticLogger> logger,
            IPreferences preferences,
            IConnectivity connectivity,
            IUserService userService,
            IEventAggregator eventAggregator)
        {
            _notificationProvider = notificationProvider ?? throw new ArgumentNullException(nameof(notificationProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _userService = userService ?? throw new ArgumentNullException(nameof(userService));
            // On reconnect, Connectivity_ConnectivityChanged either registers or unregisters,
            // depending on the current user.
            _connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            EventAggr = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            // A language change re-registers the device, so the template on the hub switches to
            // placeholders for the new language code.
            EventAggr.GetEvent<LanguageChangedEvent>().Subscribe(() => LanguageChanged());
        }

        /// <summary>
        /// Fire-and-forget entry point that callers cannot await. The internal method catches its
        /// own exceptions.
        /// </summary>
        public async void RegisterUserNotifications()
        {
            await RegisterUserNotificationsInternal();
        }

        public async void UnregisterNotifications()
        {
            if (!_connectivity.IsConnected())
            {
                return;
            }

            try
            {
                // With no stored ID there is nothing to delete on the hub.
                if (String.IsNullOrEmpty(RegistrationId))
                {
                    return;
                }
                var hub = NotificationHubClient.CreateClientFromConnectionString(NotificationHubAddress,
                    NotificationHubName);
               await hub.DeleteRegistrationAsync(RegistrationId);
                // Clearing the stored ID makes the next registration look up or create an ID
                // through GetRegistrationId.
                RegistrationId = null;       
            }
            catch (MessagingEntityNotFoundException)
            {
                // The hub no longer has this ID, so dropping the local copy brings both sides back
                // in line without logging an error.
                RegistrationId = null;
            }
            catch (Exception e)
            {
                // Other failures keep the stored ID, so a later call can retry the deletion.
                _logger.Value.Log(AnalyticsName.PushNotification,
                    $@"Unregister push notification has failed for the template '{MainTemplateName}'", e,
                    LogPriority.High);
            }
        }

        public async void LanguageChanged()
        {
            await RegisterUserNotificationsInternal();
        }

        public void CheckPushNotificationPermissions()
        {
            _notificationProvider.Value.CheckPushNotificationPermissions();
        }

        /// <summary>
        /// The PNS handle and the registration ID must exist before the description is built. The
        /// ID is persisted only after CreateOrUpdateRegistrationAsync succeeds, so a failed update
        /// leaves no freshly obtained ID stored.
        /// </summary>
        private async Task RegisterUserNotificationsInternal()
        {
            if (!_connectivity.IsConnected())
            {
                return;
            }

            string pnsHandle = null;
            try
            {
                var hub = NotificationHubClient.CreateClientFromConnectionString(NotificationHubAddress,
                    NotificationHubName);
                pnsHandle = await _notificationProvider.Value.GetPnsHandleAsync();
                var template = PrepareTemplate(MainTemplateName);
                // The current user's Id becomes the registration's only tag.
                var upn = _userService.CurrentUser.Id;
                var registrationId = await GetRegistrationId(pnsHandle, hub);
                if (string.IsNullOrEmpty(registrationId))
                {
                    throw new InvalidOperationException("Failed to obtain registration ID for the push notifications.");
                }
                var registration = GetRegistrationDescription(pnsHandle, template, upn);
                // Giving the description a known ID makes CreateOrUpdateRegistrationAsync
                // overwrite that registration instead of adding another one.
                registration.RegistrationId = registrationId;
                await hub.CreateOrUpdateRegistrationAsync(registration);
                RegistrationId = registrationId;
                _logger.Value.Log(AnalyticsName.PushNotification,
                    $@"Push notification was registered for the template '{MainTemplateName}' with ID: {registrationId}", null, null);
            }
            catch (Exception e)
            {
                // After any failure the stored ID is dropped, so the next attempt rediscovers or
                // recreates it rather than reusing an ID that may be stale.
                RegistrationId = null;
                _logger.Value.Log(AnalyticsName.PushNotification,
                    $@"Push notification registration has failed for the template '{MainTemplateName}', pnsHandle: '{pnsHandle}', registrationId: '{RegistrationId}'",
                    e, LogPriority.High);
            }
        }

        /// <summary>
        /// Acts only when the new state is connected. ReferenceEquals means only the exact
        /// UnknownUser instance counts as the unknown user.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (!e.IsConnected())
                return;

            if (ReferenceEquals(_userService.CurrentUser, _userService.UnknownUser))
            {
                // Not awaited, because UnregisterNotifications is async void and handles its own
                // errors.
                UnregisterNotifications();
            }
            else
            {
                await RegisterUserNotificationsInternal();
            }
        }

        /// <summary>
        /// A stored ID is returned as is, without contacting the hub. Otherwise up to 100
        /// registrations for this PNS handle are fetched, the first is kept and the rest are
        /// deleted: three found means one kept and two deleted. If none exist, the hub issues a new
        /// ID.
        /// </summary>
        private async Task<string> GetRegistrationId(string pnsHandle, NotificationHubClient hub)
        {
            var registrationId = RegistrationId;
            if (String.IsNullOrEmpty(registrationId))
            {
                var registrations = await hub.GetRegistrationsByChannelAsync(pnsHandle, 100);
                foreach (var registration in registrations)
                {
                    if (String.IsNullOrEmpty(registrationId))
                    {
                        registrationId = registration.RegistrationId;
                    }
                    else
                    {
                        await hub.DeleteRegistrationAsync(registration);
                    }
                }

                if (String.IsNullOrEmpty(registrationId))
                {
                    registrationId = await hub.CreateRegistrationIdAsync();
                }
            }

            return registrationId;
        }

        /// <summary>
        /// Only MainTemplateName is accepted. Any other name throws, and the caller's catch logs
        /// the exception.
        /// </summary>
        private string PrepareTemplate(string templateName)
        {
            string result;
            if (templateName == MainTemplateName)
            {
                var template = String.Empty;
                // On a platform other than Android, iOS or UWP the template stays empty, so
                // formatting yields an empty string.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                    {
                        template = AndroidMessageTemplate;
                        break;
                    }
                    case Device.iOS:
                    {
                        template = iOSMessageTemplate;
                        break;
                    }
                    case Device.UWP:
                    {
                        template = UwpMessageTemplate;
                        break;
                    }
                }

                // The UI culture, not the formatting culture, supplies the language code.
                result = String.Format(template,
                    Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            }
            else
            {
                throw new Exception("Unknown template name to register push notifications.");
            }

            return result;
        }

        /// <summary>
        /// Wraps the handle, template and user tag in the description type for the platform's push
        /// service: FCM v1, APNs or WNS. Returns null on any other platform.
        /// </summary>
        private RegistrationDescription GetRegistrationDescription(string pnsHandle, string template, string upn)
        {
            RegistrationDescription registrationDescription = null;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                {
                    registrationDescription = new FcmV1TemplateRegistrationDescription(pnsHandle, template, new []{upn});
                    break;
                }
                case Device.iOS:
                {
                    registrationDescription = new AppleTemplateRegistrationDescription(pnsHandle, template, new []{upn});
                    break;
                }
                case Device.UWP:
                {
                    // The X-WNS-Type header tells WNS to deliver the XML payload as a toast.
                    registrationDescription = new WindowsTemplateRegistrationDescription(pnsHandle, template,  new Dictionary<string, string> { { "X-WNS-Type", "wns/toast" } }, new[]{upn});
                    break;
                }
            }

            return registrationDescription;
        }

    }
}
