/*
 * Shows the attendance hub: a set of shortcut menu items plus the logged-in employee and today's
 * date. Each navigation to the page reloads the attendance menu group, synchronizes employee data
 * when the device is online, and then reads the logged employee. If reading the employee fails,
 * the failure is shown and Employee and CurrentDate keep their previous values. Tapping a shortcut
 * runs its command and/or navigates to its destination page.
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
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// ViewModel for attendance hub page.
    /// </summary>
    public class AttendanceHubPageViewModel : BaseViewModel
    {
        #region Backing fields

        private DelegateCommand<MenuItem> _itemTappedCommand;

        #endregion Backing fields

        #region Services

        /// <summary>
        /// Menu settigs object.
        /// </summary>
        private IMenuSettings MenuSettings { get; }

        /// <summary>
        /// Used only when the page is navigated to, to synchronize and to read the logged employee.
        /// </summary>
        private IEmployeeService EmployeeService { get; }

        #endregion services

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AttendanceHubPageViewModel"/> class.
        /// </summary>
        /// <param name="baseServices">Base services.</param>
        /// <param name="menuSettings">Menu settings.</param>
        public AttendanceHubPageViewModel(BaseServices baseServices, IMenuSettings menuSettings,IEmployeeService employeeService)
            : base(baseServices)
        {
            // Both dependencies are checked before any are stored; the return values are not used
            // here.
            Ensure.NotNull(employeeService);
            Ensure.NotNull(menuSettings);
            MenuSettings = menuSettings;
            EmployeeService = employeeService;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets main buttons items associated with ViewModel.
        /// </summary>
        private ObservableCollectionExt<MenuItem> _shortcutItems = new ObservableCollectionExt<MenuItem>();

        /// <summary>
        /// Gets main buttons items associated with ViewModel.
        /// </summary>
        public ObservableCollectionExt<MenuItem> ShortcutItems
        {
            get => _shortcutItems;
            set => SetProperty(ref _shortcutItems, value);
        }

        private IEmployee _employee;
        public IEmployee Employee
        {
            get => _employee;
            set => SetProperty(ref _employee, value);
        }

        private DateTime _currentDate;
        public DateTime CurrentDate
        {
            get => _currentDate;
            set => SetProperty(ref _currentDate, value);
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Returns command which handles menu item selection.
        /// </summary>
        public DelegateCommand<MenuItem> ItemTappedCommand =>
            _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<MenuItem>(async (i) => await _ItemTappedCommandExecute(i)));

        #endregion Commands

        #region Private

        /// <summary>
        /// Executes command which handles menu item selection.
        /// </summary>
        private async Task _ItemTappedCommandExecute(MenuItem mainMenuItem)
        {
            Logger.LogActivity(AnalyticsName.Command, "AttendanceHubPageViewModel - Item tapped");

            // The command and the navigation are independent, so one item can run its command and
            // then also navigate.
            if (mainMenuItem.Command != null)
            {
                // The command always receives null as its parameter.
                mainMenuItem.Command.Execute(null);
            }
            if (!string.IsNullOrEmpty(mainMenuItem.DestinationPageName))
            {
                await NavigationService.NavigateToAsync(mainMenuItem.DestinationPageName);
            }
        }

        #endregion Private

        #region Overrides

        /// <summary>
        /// Executes when navigation is done.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Menu items load before the busy state, so the shortcuts appear even when the device
            // is offline or synchronization fails.
            var menuItems = await MenuSettings.GetMenuItemsAsync(MenuGroup.AttendancePageMenuGroup);

            ShortcutItems.Reset(menuItems);

			SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));

			// When offline, synchronization is skipped, but the logged employee is still read
			// below.
			if (await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync")))
			{
				await EmployeeService.SynchronizeAsync(true);
			}

			var logged = await EmployeeService.GetLoggedEmployeeResult();
			// Busy is cleared before the failure is shown, and the method returns without setting
			// Employee or CurrentDate.
			if (logged.IsFailed)
            {
				SetIsNotBusy();
				await this.ShowResultAsync(logged);
                return;
			}
			SetIsNotBusy();
			Employee = logged.Value;
			// DateTime.Today is the local date with a midnight time part.
			CurrentDate = DateTime.Today;
		}
		#endregion Overrides
	}
}
