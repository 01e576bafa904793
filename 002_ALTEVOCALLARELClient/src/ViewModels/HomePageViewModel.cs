/*
 * Drives the home page. On every navigation to it, the shortcut list is refilled from the home
 * page menu group, and a startup message from the environment checker is shown if its check fails.
 * Tapping a shortcut logs the tap, runs the item's own command and then opens its destination
 * page. Taps are accepted only while the local environment service reports the app as not expired.
 * The exit command asks for confirmation before closing the application through that same service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using MenuItem = ALTEVO.CALLAREL.Client.Models.MenuItem;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class HomePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved on first use of Value, which happens in the tap command's can-execute check or
        /// when exit is confirmed.
        /// </summary>
        private readonly Lazy<ILocalEnvironmentService> _scopeService;
        private IEnvironmentChecker _environmentChecker;
        private IMenuSettings MenuSettings { get; }
        /// <summary>
        /// Created up front so the Reset in OnNavigatedTo always has a collection to refill.
        /// </summary>
        private ObservableCollectionExt<MenuItem> _shortcutItems = new ObservableCollectionExt<MenuItem>();
        private DelegateCommand<MenuItem> _menuItemTappedCommand;
        private DelegateCommand _exitCommand;

        public HomePageViewModel(BaseServices baseServices,
            Lazy<ILocalEnvironmentService> scopeService,
            IEnvironmentChecker environmentChecker,
            IMenuSettings menuSettings)
            : base(baseServices)
        {
            MenuSettings = menuSettings ?? throw new ArgumentNullException(nameof(menuSettings));
            _scopeService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            _environmentChecker = environmentChecker ?? throw new ArgumentNullException(nameof(environmentChecker));
        }

        public ObservableCollectionExt<MenuItem> ShortcutItems
        {
            get => _shortcutItems;
            set => SetProperty(ref _shortcutItems, value);
        }

        public DelegateCommand<MenuItem> MenuItemTappedCommand =>
            _menuItemTappedCommand ?? (_menuItemTappedCommand = new DelegateCommand<MenuItem>(async i => await _MenuItemTappedExecute(i), item => !_scopeService.Value.IsAppExpired()));

        public DelegateCommand ExitCommand =>
            _exitCommand ?? (_exitCommand = new DelegateCommand(async () => await _ExitApp()));

        private async Task _MenuItemTappedExecute(MenuItem mainMenuItem)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(HomePageViewModel)} - Menu item {mainMenuItem.DestinationPageName} tapped", null, LogLevel.Information);

            // An item may carry a command, a destination page or both; the command runs first,
            // with a null parameter, and navigation follows.
            mainMenuItem.Command?.Execute(null);

            if (!String.IsNullOrEmpty(mainMenuItem.DestinationPageName))
            {
                await  NavigationService.NavigateToAsync(mainMenuItem.DestinationPageName);
            }
        }

        private async Task _ExitApp()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(HomePageViewModel)} - Exit app", null, LogLevel.Information);

            // The application is closed only when the dialog returns true; any other answer leaves
            // the page as it is.
            bool shouldExit = await ShowDialogAsync(Localizer.GetText("Dlg_ExitAppTitle"), Localizer.GetText("Dlg_ExitAppQuestion"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));

            if (shouldExit)
            {
                await _scopeService.Value.CloseApplicationAsync();
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            ShortcutItems.Reset(await MenuSettings.GetMenuItemsAsync(MenuGroup.HomePageMenuGroup));

            // Deferred to the main thread because a failed check shows a dialog; only the first
            // error's message is displayed.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var initResult = _environmentChecker.ShouldDisplayInitMessage();
                if (initResult.IsFailed)
                {
                    await ShowInfoAsync(initResult.Errors.Select(x => x.Message).First(), null);
                }
            });
        }

        public override void Destroy()
        {
            // With the cached commands dropped, the getters would build new ones if read after
            // Destroy.
            _exitCommand = null;
            _menuItemTappedCommand = null;
            base.Destroy();
        }
    }
}
