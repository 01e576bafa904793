/*
 * Lets the user pick assistant tasks of a source task as targets for a working-time transfer,
 * within a copy date range whose end is capped by a configured number of days. On navigation, the
 * assistants feature flag and the source task from CopyWorkingTimeParams are read. The assistant
 * tasks are then loaded at once, or, if my-task data is synchronizing, the view shows busy and the
 * sync event triggers the load when syncing ends. The OK command collects the selected task ids,
 * clears the selection and navigates back with the ids and TransferOnly set.
 */
#region Using Directives

using System;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Xamarin.Forms;
using static ALTEVO.CALLAREL.Client.Interfaces.Features;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using System.Collections.Specialized;

#endregion

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class TransferWorkingTimeViewModel : BaseListViewModel<IMyTask>
    {
        #region Private Fields

        /// <summary>
        /// Starts from the feature flag on navigation. It gates loading and is cleared when the
        /// assistant list comes back null or empty.
        /// </summary>
        private bool _isAssistantListVisible;
        private IWorkingTimeSettings         WorkingTimeSettings          { get; }
        private ILocalEnvironmentService     LocalEnvironmentService      { get; }
        private IMyTaskService               MyTaskService                { get; }
        private MyTaskDataViewIsSynchronizing _assistantTasksSyncEvent;
        /// <summary>
        /// Start and end default to today. The end maximum is derived from the start in
        /// _SetCopyEndMaximum.
        /// </summary>
        DateTime                             _copyStart                   = DateTime.Today;
        DateTime                             _copyEnd                     = DateTime.Today;
        DateTime                             _copyEndMaximum;

        private DelegateCommand       _okCommand;
        private ObservableCollectionExt<IMyTask> _items = new ObservableCollectionExt<IMyTask>();

        #endregion Private Fields

        #region Public Constructors

        public TransferWorkingTimeViewModel(BaseServices baseServices,
            IWorkingTimeSettings workingTimeSettings,
            ILocalEnvironmentService localEnvironmentService, ISortSettings sortSettings, IMyTaskService myTaskService) : base(baseServices, sortSettings)
        {
            WorkingTimeSettings = Ensure.NotNull(workingTimeSettings);
            LocalEnvironmentService = Ensure.NotNull(localEnvironmentService);
            MyTaskService = Ensure.NotNull(myTaskService);
            _assistantTasksSyncEvent = EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>();
            // Employee may be null. The "== true" comparison turns that null into a non-match
            // instead of an error.
            SearchPredicate = t => string.IsNullOrEmpty(SearchText) 
                                   || t.Name.ToLowerSafe().Contains(SearchText.ToLower()) 
                                  || t.Reference.ToLowerSafe().Contains(SearchText.ToLower())
                                  || t.Employee?.FullName.ToLowerSafe().Contains(SearchText.ToLower()) == true 
                                  || t.Company.ToLowerSafe().Contains(SearchText.ToLower())
                                  || t.AddressPostCodeAndCity.ToLowerSafe().Contains(SearchText.ToLower());
            // The configured maximum number of days is passed as the argument of the localized
            // text.
            MaxAllowedDaysToCopyInfo = Localizer.GetText("Dlg_MaxDaysToCopy", WorkingTimeSettings.MaxDaysToMakeCopies);          
            _SetCopyEndMaximum(DateTime.Today);
        }

        #endregion Public Constructors

        #region Public Properties

        public DateTime CopyStart
        {
            get { return _copyStart; }
            set
            {
                SetProperty(ref _copyStart, value, nameof(CopyStart));
                // Changing the start recalculates the end maximum. CopyEnd itself is not adjusted
                // here.
                _SetCopyEndMaximum(value);
            }
        }

        public DateTime CopyEnd
        {
            get { return _copyEnd; }
            set { SetProperty(ref _copyEnd, value, nameof(CopyEnd)); }
        }

        public DateTime CopyEndMaximum
        {
            get { return _copyEndMaximum; }
            set { SetProperty(ref _copyEndMaximum, value, nameof(CopyEndMaximum)); }
        }

        public string MaxAllowedDaysToCopyInfo { get; set; }

        public IMyTask SourceTask { get; set; }
        
        public override ObservableCollectionExt<IMyTask> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, nameof(Items)); }
        }

        public bool IsAssistantListVisible
        {
            get => _isAssistantListVisible;
            set { SetProperty(ref _isAssistantListVisible, value, nameof(IsAssistantListVisible)); }
        }

        #endregion Public Properties

        #region Private Methods

        private void _SetCopyEndMaximum(DateTime start)
        {
            // The maximum counts the start day itself. Example: with MaxDaysToMakeCopies 5 and
            // start day D, the maximum is D plus 4 days, a range of 5 days. A value of zero or
            // below gives a maximum equal to the start.
            var daysToAdd = WorkingTimeSettings.MaxDaysToMakeCopies <= 0
                ? 0
                : WorkingTimeSettings.MaxDaysToMakeCopies - 1;
            CopyEndMaximum = start.AddDays(daysToAdd);
            // Published after CopyEndMaximum is updated, with no payload.
            EventAggr.GetEvent<SetEndDateMinAndMax>().Publish();
        }

        #endregion Private Methods
        public DelegateCommand OkCommand
        {
            get
            {
                // The command can execute only when CanTransferWorkingTimes is true. It is
                // re-checked whenever change notifications for IsNotBusy or
                // CanTransferWorkingTimes are raised.
                return _okCommand ?? (_okCommand = new DelegateCommand
                                                   (
                                                       async () =>
                                                       {
                                                           await OkCommandExecute();
                                                       },
                                                       () => CanTransferWorkingTimes
                                                   )
                                                     .ObservesProperty(() => IsNotBusy)
                                                     .ObservesProperty(() => CanTransferWorkingTimes));
            }
        }

        /// <summary>
        /// This is a computed property with no backing field. A change notification for it must be
        /// raised by hand when selection or the collection changes.
        /// </summary>
        public bool CanTransferWorkingTimes => Items.Any(t => t.IsSelected) && IsNotBusy;

        private async Task OkCommandExecute()
        {
            // The ids are captured before the selection is cleared below. If the order were
            // reversed, the list would be empty and only the source task id would be sent. When
            // nothing is selected, the source task's own id becomes the only target.
            var ids = Items.Where(t => t.IsSelected)?.Select(x => x.Id)?.ToList();
            if(ids.IsNullOrEmpty())
            {
                ids = new List<string> { SourceTask.Id };
            }
            // Selection is cleared so the items are not left selected.
            foreach(var task in Items)
                if(task.IsSelected)
                    task.IsSelected = false;

            await NavigationService.NavigateBackAsync(new CopyWorkingTimeParams()
                                                    {
                                                        TargetResourceAllocationIds = ids,
                                                        TransferOnly = true
                                                    });
        }

        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();
            // Raising this notification also re-evaluates the OK command, because the command
            // observes this property.
            RaisePropertyChanged(nameof(CanTransferWorkingTimes));
        }

        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);
            // Adding or removing items can change whether any selected item exists, so the
            // notification is raised here as well.
            RaisePropertyChanged(nameof(CanTransferWorkingTimes));
        }

        private async Task _LoadData()
        {
            // When the assistants feature is off, nothing is loaded and RaiseDataLoaded is not
            // called.
            if (IsAssistantListVisible)
            {
                Logger.LogActivity(AnalyticsName.Command,  GetType().Name + " - Load data");
                var assistantTasks =  await MyTaskService.GetAssistentsTasksAsync(SourceTask);
                
                // A null result leaves Items untouched, and the check below hides the list because
                // a null count does not compare greater than zero. An empty result empties Items
                // and also hides the list.
                if (assistantTasks is {})
                {
                    IsAssistantListVisible &= (assistantTasks.Count > 0);

                    if (Items == null)
                    {
                        Items = new ObservableCollectionExt<IMyTask>();
                    }
                    Items.Reset(assistantTasks);
                    Logger.Log(AnalyticsName.DataLoad, $"My tasks loaded count: {Items?.Count}");
                }
                IsAssistantListVisible &= assistantTasks?.Count > 0;
                RaiseDataLoaded();
            }
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            // Unlike the stock list, this call passes no busy or error texts to RunSafe.
            await RunSafe(_LoadData());
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Read on every navigation, before the parameter check, so the visibility flag is
            // reset each time.
            IsAssistantListVisible = LocalEnvironmentService.IsAllowedFeature(CallarelAssistants);
            
            var param = NavigationService.GetParameterValue<CopyWorkingTimeParams>(parameters);
            // Without CopyWorkingTimeParams, SourceTask keeps its previous value and no load
            // starts.
            if(param == null)
                return;
            SourceTask = param.SourceTask;
            // While my-task data is synchronizing, the load is left to the sync event handler,
            // which runs once syncing is reported as finished.
            if(MyTaskService.IsSynchronizing)
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            else
                LoadItemsCommand.Execute();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            StoreSubscribedEvent(_assistantTasksSyncEvent,
                _assistantTasksSyncEvent.Subscribe(_HandleMyTaskSyncEvent, ThreadOption.UIThread));   
        }

        private void _HandleMyTaskSyncEvent(bool isSynchronizing)
        {
            // A true flag shows the synchronizing busy text. A false flag starts a reload of the
            // assistant tasks.
            if (isSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
                return;
            }
            LoadItemsCommand.Execute();
        }
        public override void Destroy()
        {
            // The cached command is dropped before base cleanup, so a later access to OkCommand
            // would build a new one.
            _okCommand = null;
            base.Destroy();
        }
    }
}
