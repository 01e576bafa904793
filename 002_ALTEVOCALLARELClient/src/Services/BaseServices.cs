/*
 * Bundles the shared services that callers need (navigation, localisation, page and dialog
 * services, event aggregation, analytic logging, application settings and connectivity) into one
 * object, so a single constructor argument can carry all of them. Each dependency is checked for
 * null once at construction and then exposed through a read-only property.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Prism.Events;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <summary>
    /// The properties have only getters, so the set of services is fixed for the life of the
    /// instance.
    /// </summary>
    public class BaseServices
    {
        public INavigationManager NavigationService { get; }
        public ILocalizer Localizer { get; }
        public IPageDialogService PageDialogService { get; }
        public IDialogService DialogService { get; }
        public IEventAggregator EventAggr { get; }
        public IAnalyticLogger Logger { get; }
        public IApplicationSettings BasicAppSettings { get; }
        public IConnectivity ConnectivityService { get; }

        public BaseServices(IPageDialogService pageDialogService,
                            INavigationManager navigationService,
                            ILocalizer localizer,
                            IAnalyticLogger logger,
                            IEventAggregator eventAggregator,
                            IApplicationSettings applicationSettings,
                            IDialogService dialogService,
                            IConnectivity connectivity)
        {
            // The checks run before any property is assigned, so a null argument is rejected
            // before a partly filled instance exists.
            Ensure.NotNull(pageDialogService);
            Ensure.NotNull(navigationService);
            Ensure.NotNull(localizer);
            Ensure.NotNull(logger);
            Ensure.NotNull(eventAggregator);
            Ensure.NotNull(applicationSettings);
            Ensure.NotNull(connectivity);

            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            Localizer = localizer;
            Logger = logger;
            EventAggr = eventAggregator;
            BasicAppSettings = applicationSettings;
            // Here Ensure.NotNull is used as an expression, so it returns the checked value;
            // dialogService is validated at the point of assignment rather than in the block
            // above.
            DialogService = Ensure.NotNull(dialogService);
            ConnectivityService = connectivity;
        }
    }
}
