/*
 * Shows one assistant task as a tabbed page, reusing everything from the general task page and
 * changing the region, the action menu and navigation between assistants. On navigation it keeps
 * the manager task from the parameters, and in a posted main-thread call it fetches that task's
 * assistants to show the previous/next buttons only when there is more than one. Previous/next
 * fetch the assistant list again, find the current assistant by Id, step with wrap-around, set
 * MyTaskItem and publish ModelChangedEvent with the new task. Both commands are disabled while
 * IsBusy is set, and each run sets busy until it finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Navigation;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using Prism.Regions;
using ALTEVO.CALLAREL.Client.Services;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using WELDAVIK.DataModel.Enums.Confirmation;
using MenuItem = ALTEVO.CALLAREL.Client.Models.MenuItem;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class AssistantTaskViewModel : MyTaskViewModel
    {
        #region --- Private members ---

        private IMyTaskService _myTaskService;
        private IMyTask _mainTask;
        private bool _isNavigateButtonVisible;

        #endregion

        public AssistantTaskViewModel(BaseServices baseServices,
                                 Lazy<IMyTaskService> myTaskService,
                                 Lazy<IWorkingTimeService> workingTimeService,
                                 Lazy<IMaterialService> materialService,
                                 ILocalEnvironmentService localEnvironmentService,
                                 Lazy<IMyTaskSettings> myTaskSettings,
                                 Lazy<IProtocolService> protocolService,
                                 Lazy<IAttachmentService> attachmentService,
                                 IServiceRequestService serviceRequestService,
                                 IServiceRequestSettings serviceRequestSettings,
                                 ITabSettings tabSettings,
                                 ISyncService syncService,
                                 IRegionManager regionManager,
                                 ICalendarService calendarService) : base(baseServices, myTaskService, workingTimeService, materialService,
                                                                          localEnvironmentService, myTaskSettings, protocolService, attachmentService,
                                                                          serviceRequestService, serviceRequestSettings, tabSettings, syncService, regionManager,
                                                                          calendarService)
        {
            // The lazy service is resolved at once because the navigation commands and
            // OnNavigatedTo call it directly.
            _myTaskService = myTaskService.Value;
        }

        public override bool IsAssistantTab => true;

        /// <summary>
        /// Alias for the base class's current task, used when looking up its position among the
        /// assistants.
        /// </summary>
        private IMyTask CurrentAssistant => MyTaskItem;

        public int TabHeight => 0;

        public bool IsNavigateButtonVisible
        {
            get => _isNavigateButtonVisible;
            set => SetProperty(ref _isNavigateButtonVisible, value);
        }

        #region --- Commands ---

        /// <summary>
        /// Both navigation commands are built on first use. ObservesProperty re-checks !IsBusy when
        /// IsBusy changes, so they stay disabled while a previous or next step is still running.
        /// </summary>
        public DelegateCommand NavigateToPrevCommand =>
            _navigateToPreviousCommand ?? (_navigateToPreviousCommand = new DelegateCommand(async () => await _NavigateToPrev(),
                () => !IsBusy).ObservesProperty(() => IsBusy));

        private DelegateCommand _navigateToPreviousCommand;
        public DelegateCommand NavigateToNextCommand =>
            _navigateToNextCommand ?? (_navigateToNextCommand = new DelegateCommand(async () => await _NavigateToNext(),
                () => !IsBusy).ObservesProperty(() => IsBusy));

        private DelegateCommand _navigateToNextCommand;

        #endregion

        #region --- Overrides ---

        protected override void GetRegionInfo()
        {
            // Uses the assistant tabbed page's region key instead of the one the base class uses.
            _regionInfo = TabSettings.GetInitializedRegionInfo(RegionKeyNames.AssistantTaskTabbedPageRegion);
        }

        /// <summary>
        /// Builds the action menu from the current task's status. With MyTaskItem null, the lifted
        /// Status comparisons are false, so the complete, reject and restart entries are left out.
        /// The activity, calendar event, service request and orders/protocols entries are always
        /// added.
        /// </summary>
        protected override List<MenuItem> _GetMenu()
        {
            var menuItems = new List<MenuItem>();

            // Complete task
            if (MyTaskItem?.Status <= IndmConfirmationStatus.Started)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "1",
                    Title = Localizer.GetText("Btn_CompleteTask"),
                    IconFont = "\uE876",
                    IconFontFamily = _fontMaterialFamily,
                    Command = CompleteTaskCommand
                });
            }

            // Create activity
            menuItems.Add(new MenuItem
            {
                Id = "2",
                Title = Localizer.GetText("Mnu_CreateActivity"),
                IconFont = "\uE886",
                IconFontFamily = _fontMaterialFamily,
                Command = CreateActivityCommand
            });

            // Reject task
            if (MyTaskItem?.Status <= IndmConfirmationStatus.Started)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "3",
                    Title = Localizer.GetText("Mnu_RejectTask"),
                    IconFont = "\uE14C",
                    IconFontFamily = _fontMaterialFamily,
                    Command = RejectTaskCommand
                });
            }

            // Restart task
            if (MyTaskItem?.Status >= IndmConfirmationStatus.Finished)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "4",
                    Title = Localizer.GetText("Mnu_RestartTask"),
                    IconFont = "\uE042",
                    IconFontFamily = _fontMaterialFamily,
                    Command = RestartTaskCommand
                });
            }

            // Create unplanned task
            if (_localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning) && _myTaskSettings.Value.UnplannedTaskEnabled)
            {
                // The unplanned-task entry is offered for tasks that are not unplanned, and for
                // unplanned ones only when they carry a reference order. If MyTaskItem is null the
                // first test is already true, so ReferenceOrder is never read.
                if (MyTaskItem?.IsUnplannedTask != true || !string.IsNullOrEmpty(MyTaskItem.ReferenceOrder))
                {
                    menuItems.Add(new MenuItem
                    {
                        Id = "5",
                        Title = Localizer.GetText("Mnu_CreateUnplannedTask"),
                        IconFont = "\uF23A",
                        IconFontFamily = _fontMaterialFamily,
                        Command = CreateUnplannedTaskCommand
                    });
                }
            }

            // Create calendar event
            menuItems.Add(new MenuItem
            {
                Id = "6",
                Title = Localizer.GetText("Mnu_Event"),
                IconFont = "\uE878",
                IconFontFamily = _fontMaterialFamily,
                Command = CalendarEventCommand
            });

            // Create service request
            menuItems.Add(new MenuItem
            {
                Id = "7",
                Title = Localizer.GetText("Mnu_CreateServiceRequest"),
                IconFont = "\uE869",
                IconFontFamily = _fontMaterialFamily,
                Command = CreateServiceRequestCommand
            });

            //Orders and Protocols
            menuItems.Add(new MenuItem
            {
                Id = "8",
                Title = Localizer.GetText("Mnu_OrdersProtocols"),
                IconFont = "\uE8B0",
                IconFontFamily = _fontMaterialFamily,
                Command = ManageProtocolsCommand
            });

            return menuItems;
        }

        /// <summary>
        /// The assistant count check is posted to the main thread and has its own try/catch,
        /// because an exception in this async void method or in the posted lambda would otherwise
        /// go unobserved. A failure there is only logged and leaves the buttons hidden.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            var navigationParams = NavigationService.GetParameterValue<MyTaskNavigationParams>(parameters);

            if (navigationParams != null)
            {
                _mainTask = navigationParams.ManagerTask;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var assists = await _myTaskService.GetAssistentsTasksAsync(_mainTask);
                        // The buttons are shown only when there is more than one assistant to
                        // switch between.
                        IsNavigateButtonVisible = assists.Count > 1;
                    }
                    catch (Exception e)
                    {
                        Logger.Log(AnalyticsName.Navigation, $"Loading assistant tasks failed.", e, LogPriority.High);
                    }
                });
            }

            base.OnNavigatedTo(parameters);

            // Publishes the current task so the tab contents load for it.
            ReloadAfterModelChange(MyTaskItem);
        }

        #endregion

        #region --- Command execution ---

        private async Task _NavigateToNext()
        {
            try
            {
                // The busy message is blank. Setting busy also disables both navigation commands
                // until the finally block clears it.
                SetIsBusy("");
                var assistants = await _myTaskService.GetAssistentsTasksAsync(_mainTask);
                var currentIndex = GetCurrentIndex(assistants);

                currentIndex = currentIndex + 1;

                // Wraps around. With 3 assistants and the current one at index 2, index 3 becomes
                // 0. If the current one was not found (-1), next gives 0.
                if (currentIndex > assistants.Count - 1)
                    currentIndex = 0;

                var newAssistant = ShowElementAtIndex(assistants, currentIndex);

                ReloadAfterModelChange(newAssistant);
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.Navigation, $"Navigate to next assistant async failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_NextPrevNavigation"));
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        private async Task _NavigateToPrev()
        {
            try
            {
                SetIsBusy("");
                var assistants = await _myTaskService.GetAssistentsTasksAsync(_mainTask);
                var currentIndex = GetCurrentIndex(assistants);

                currentIndex = currentIndex - 1;

                // With the current one at index 0, -1 becomes Count-1. If it was not found, -2
                // also wraps to the last. With an empty list the index becomes -1, and
                // ShowElementAtIndex yields null.
                if (currentIndex < 0)
                    currentIndex = assistants.Count - 1;

                var newAssistant = ShowElementAtIndex(assistants, currentIndex);

                ReloadAfterModelChange(newAssistant);
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.Navigation, $"Navigate to previous assistant async failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_NextPrevNavigation"));
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        private int GetCurrentIndex(IList<IMyTask> assistants)
        {
            // Matches by Id, so the current assistant is found even when the freshly fetched list
            // holds different instances. If nothing matches, IndexOf on null returns -1.
            var currentAssistant = assistants.FirstOrDefault(x => x.Id == CurrentAssistant.Id);
            var index = assistants.IndexOf(currentAssistant);
            return index;
        }

        private IMyTask ShowElementAtIndex(IList<IMyTask> assistants, int currentIndex)
        {
            // ElementAtOrDefault returns null instead of throwing for an out-of-range index, and
            // that null is assigned to MyTaskItem.
            var task = assistants.ElementAtOrDefault(currentIndex);
            MyTaskItem = task;

            return task;
        }

        private void ReloadAfterModelChange(IMyTask task)
        {
            EventAggr.GetEvent<ModelChangedEvent>().Publish(task);
        }

        #endregion
    }
}
