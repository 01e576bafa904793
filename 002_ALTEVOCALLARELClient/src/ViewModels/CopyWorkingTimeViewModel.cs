/*
 * Lets the user pick a date range for copying a task's working time and returns it to the previous
 * page. Setting the start date recomputes the latest allowed end date from the configured day
 * limit, moves the end date into the range from start to that maximum, publishes
 * SetEndDateMinAndMax and revalidates. Only the start date is validated, and the OK command is
 * enabled only while that check passes. On navigation the source task comes from the incoming
 * parameters. While the task service syncs, the page shows busy, driven by the sync event
 * subscribed in OnAppearing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Payload-free event, published by _SetCopyEndMaximum each time it has recomputed the end-date
    /// limits from a non-null start.
    /// </summary>
    public class SetEndDateMinAndMax : PubSubEvent
    {
    }

    public class CopyWorkingTimeViewModel : BaseViewModel
    {
        private MyTaskDataViewIsSynchronizing _assistantTasksSyncEvent;

        private DateTime? _copyStart;

        private DateTime? _copyEnd;

        private DateTime? _copyEndMaximum;

        private string _startDateValidationMessage;

        private bool _isValid;

        private DelegateCommand _okCommand;

        private IWorkingTimeSettings WorkingTimeSettings { get; }
        private ILocalEnvironmentService LocalEnvironmentService { get; }

        private IMyTaskService MyTaskService { get; }


        public CopyWorkingTimeViewModel(BaseServices baseServices,
            IWorkingTimeSettings workingTimeSettings,
            ILocalEnvironmentService localEnvironmentService,
            IMyTaskService myTaskService)
            : base(baseServices)
        {
            WorkingTimeSettings = Ensure.NotNull(workingTimeSettings);
            LocalEnvironmentService = Ensure.NotNull(localEnvironmentService);
            MyTaskService = Ensure.NotNull(myTaskService);

            _assistantTasksSyncEvent = EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>();

            MaxAllowedDaysToCopyInfo = Localizer.GetText(Locals.Dlg_MaxDaysToCopy,
                WorkingTimeSettings.MaxDaysToMakeCopies);

            // Gives CopyEndMaximum a value before any start is chosen; because CopyStart is still
            // null here, CopyEnd is set to null and stays null.
            _SetCopyEndMaximum(DateTime.Today);
        }

        public DateTime? CopyStart
        {
            get => _copyStart;
            set
            {
                // The value must be stored first, because _SetCopyEndMaximum reads CopyStart
                // rather than its argument when it adjusts CopyEnd.
                SetProperty(ref _copyStart, value);
                _SetCopyEndMaximum(value);
                RaisePropertyChanged(nameof(IsCopyStartDateValueNull));
                Validate();
            }
        }

        public bool IsCopyStartDateValueNull => !CopyStart.HasValue;


        public DateTime? CopyEnd
        {
            get => _copyEnd;

            set
            {
                // Only an upper clamp: a later value is replaced by CopyEndMaximum. A null value,
                // or a null maximum, compares false and is stored unchanged; the lower bound is
                // enforced in _SetCopyEndMaximum.
                SetProperty(ref _copyEnd, value > CopyEndMaximum ? CopyEndMaximum : value);
                RaisePropertyChanged(nameof(IsCopyEndDateValueNull));
            }
        }

        public bool IsCopyEndDateValueNull => !CopyEnd.HasValue;

        public DateTime? CopyEndMaximum
        {
            get => _copyEndMaximum;

            set
            {
                SetProperty(ref _copyEndMaximum, value);
            }
        }

        public string MaxAllowedDaysToCopyInfo { get; set; }

        public IMyTask SourceTask { get; set; }

        public string StartDateValidationMessage
        {
            get => _startDateValidationMessage;

            set
            {
                SetProperty(ref _startDateValidationMessage, value);
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                SetProperty(ref _isValid, value);
            }
        }


        private void _SetCopyEndMaximum(DateTime? start)
        {
            // A cleared start clears both the end date and its maximum.
            if (!start.HasValue)
            {
                CopyEnd = default;
                CopyEndMaximum = default;
                return;
            }

            // The limit counts days inclusive of the start: a limit of 5 gives an offset of 4, so
            // start plus four days is the last allowed end. A limit of 0 or less gives an offset
            // of 0, so the end must equal the start.
            var daysOffset = WorkingTimeSettings.MaxDaysToMakeCopies <= 0 ? 0 :
                WorkingTimeSettings.MaxDaysToMakeCopies - 1;

            // Set the maximum first. The CopyEnd setter also clamps against the old maximum, which
            // may be too low or too high.
            CopyEndMaximum = start.Value.AddDays(daysOffset);
            // An empty end date, or one before the new start, defaults to the start, so the range
            // is one day.
            if (!CopyEnd.HasValue || CopyEnd < CopyStart)
            {
                CopyEnd = CopyStart;
            }

            // Setting CopyEndMaximum does not re-clamp an existing CopyEnd, so an end left beyond
            // a new, earlier maximum is pulled back here.
            if (CopyEnd > CopyEndMaximum)
            {
                CopyEnd = CopyEndMaximum;
            }
            EventAggr.GetEvent<SetEndDateMinAndMax>().Publish();
        }


        #region OkCommand

        /// <summary>
        /// Created on first access; ObservesProperty re-queries CanExecute whenever IsValid raises
        /// a change.
        /// </summary>
        public DelegateCommand OkCommand => _okCommand ??=
            new DelegateCommand(
                async () => await OkCommandExecute(),
                () => IsValid
            ).ObservesProperty(() => IsValid);

        private async Task OkCommandExecute()
        {
            // The source task's id is the single target of the copy.
            var targetResourceAllocationIds = new List<string> { SourceTask.Id };

            // CopyStart is non-null whenever OK is enabled. Setting the start also gives CopyEnd
            // at least the start value.
            var parameters = new CopyWorkingTimeParams
            {
                CopyStartDate = CopyStart.Value,
                CopyEndDate = CopyEnd.Value,
                TargetResourceAllocationIds = targetResourceAllocationIds
            };

            // The chosen range travels back to the previous page as navigation parameters.
            await NavigationService.NavigateBackAsync(parameters);
        }

        #endregion

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Going through the setter clears the end date and its maximum and marks the form
            // invalid, so earlier entries are not reused.
            CopyStart = null;

            var paramsValue = NavigationService.GetParameterValue<CopyWorkingTimeParams>(parameters);
            if (paramsValue == null)
                return;

            SourceTask = paramsValue.SourceTask;

            // Subscription to the sync event starts only in OnAppearing, so a sync already running
            // when the page opens is reflected here directly.
            if (MyTaskService.IsSynchronizing)
                SetIsBusy(Localizer.GetText(Locals.Bsy_Synchronizing));
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The handler runs on the UI thread, and its subscription token is handed to the base
            // class via StoreSubscribedEvent.
            StoreSubscribedEvent(_assistantTasksSyncEvent,
                _assistantTasksSyncEvent.Subscribe(
                    _HandleMyTaskSyncEvent,
                    ThreadOption.UIThread
                ));
        }

        private void _HandleMyTaskSyncEvent(bool isSynchronizing)
        {
            // The start of a sync sets busy; its end clears it again.
            if (isSynchronizing)
                SetIsBusy(Localizer.GetText(Locals.Bsy_Synchronizing));
            else
                SetIsNotBusy();
        }

        public override void Destroy()
        {
            // The cached command is dropped; the getter would build a new one if read again.
            _okCommand = null;

            base.Destroy();
        }

        /// <summary>
        /// IsValid currently reflects only the start-date check.
        /// </summary>
        private void Validate()
        {
            var startValid = _ValidateCopyStartDate();

            IsValid = startValid;
        }

        private bool _ValidateCopyStartDate()
        {
            if (!CopyStart.HasValue)
            {
                StartDateValidationMessage = Localizer.GetText(Locals.Vld_FieldIsRequired);
                return false;
            }

            StartDateValidationMessage = string.Empty;
            return true;
        }

    }
}
