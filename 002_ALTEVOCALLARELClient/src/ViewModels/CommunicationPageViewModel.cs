/*
 * Shows a menu of shortcut items from the communication menu group and responds to taps and
 * cancel. InitializeAsync loads the group's items from IMenuSettings into ShortcutItems, which the
 * view binds to. ItemTappedCommand runs the tapped item's own command and then opens its
 * destination page if one is set. CancelCommand leaves the page by going back on UWP and going
 * home on other platforms.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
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
    public class CommunicationPageViewModel : BaseViewModel
    {
        #region Private fields

        private DelegateCommand<MenuItem> _itemTappedCommand;
        private DelegateCommand _cancelCommand;

        private IMenuSettings MenuSettings { get; }

        #endregion Private fields

        /// <summary>
        /// The collection is created with the view model, so InitializeAsync can call Reset on it
        /// without a null check.
        /// </summary>
        private ObservableCollectionExt<MenuItem> _shortcutItems = new ObservableCollectionExt<MenuItem>();

        #region Public properties

        public ObservableCollectionExt<MenuItem> ShortcutItems
        {
            get => _shortcutItems;
            set => SetProperty(ref _shortcutItems, value);
        }

        /// <summary>
        /// The command is built lazily and cached. The async lambda awaits the handler, so the
        /// tap's logging, command and navigation run in that order.
        /// </summary>
        public DelegateCommand<MenuItem> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<MenuItem>(async i => await _ItemTappedCommandExecute(i)));

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(_CancelCommandExecute));

        #endregion Public properties

        public CommunicationPageViewModel(BaseServices baseServices, IMenuSettings menuSettings) : base(baseServices)
        {
            MenuSettings = Ensure.NotNull(menuSettings);
        }

        #region Commands

        private void _CancelCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(CommunicationPageViewModel)} - Cancel");

            if (Device.RuntimePlatform == Device.UWP)
            {
                NavigateBackCommand.Execute(null);
            }
            else
            {
                NavigateHomeCommand.Execute();
            }
        }

        /// <summary>
        /// mainMenuItem must not be null; a null command parameter would throw when Command is
        /// read.
        /// </summary>
        private async Task _ItemTappedCommandExecute(MenuItem mainMenuItem)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(CommunicationPageViewModel)} - Item tapped");

            // An item may carry a command, a destination page, or both. The command runs first. A
            // null or empty DestinationPageName means the page does not navigate.
            mainMenuItem.Command?.Execute(null);

            if (!string.IsNullOrEmpty(mainMenuItem.DestinationPageName))
            {
                await NavigationService.NavigateToAsync(mainMenuItem.DestinationPageName);
            }
        }
        #endregion Commands

        #region Lifecycle

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // Only items in CommunicationPageMenuGroup are requested, so other menu groups never
            // appear on this page.
            var menuItems = await MenuSettings.GetMenuItemsAsync(MenuGroup.CommunicationPageMenuGroup);
            ShortcutItems.Reset(menuItems);
        }

        public override void Destroy()
        {
            _itemTappedCommand = null;

            base.Destroy();
        }

        #endregion Lifecycle
    }
}
