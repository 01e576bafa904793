/*
 * A popup that lists menu items received in a MenuParams navigation parameter. When an item is
 * tapped, it logs the tap, closes itself and then runs that item's own command.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    internal class MenuPopupViewModel : BasePopupViewModel
    {
        public MenuPopupViewModel(BaseServices baseServices)
            : base(baseServices)
        {
        }

        private ObservableCollectionExt<MenuItem> _menuItemsList = new ObservableCollectionExt<MenuItem>();
        public ObservableCollectionExt<MenuItem> MenuItemsList
        {
            get => _menuItemsList;
            set => SetProperty(ref _menuItemsList, value);
        }

        private DelegateCommand<MenuItem> _menuItemTappedCommand;
        public DelegateCommand<MenuItem> MenuItemTappedCommand =>
            _menuItemTappedCommand ?? (_menuItemTappedCommand = new DelegateCommand<MenuItem>((i) =>
            {
                // An item with no command is ignored: nothing is logged and the popup stays open.
                if (i.Command != null)
                {
                    Logger.LogActivity(AnalyticsName.Command, $"{nameof(MenuPopupViewModel)} - Popup Menu item {i.Command} tapped");
                    // Closing is requested before the item's command runs, so the item's action
                    // starts after the popup has been asked to close.
                    CloseCommand.Execute();
                    i.Command.Execute(null);
                }
            }));

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            var param = NavigationService.GetParameterValue<MenuParams>(parameters);

            // Without MenuParams the current list is left untouched.
            if (param == null)
                return;

            MenuItemsList.Reset(param.MenuItems);
        }
    }
}
