/*
 * A popup for rejecting a task or reporting an impediment. It saves the task with the chosen
 * status. When the automatic-activity setting is on, it then opens an activity editor prefilled
 * with a name and the entered reason. OnNavigatedTo receives the task, attaches the reason rule
 * and validates; ValidateReasonCommand validates again on demand. Both action commands are gated
 * by IsValid and share _ChangeTaskState, which differs only in the status written.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class RejectTaskPopupViewModel : BasePopupViewModel
    {
        private IMyTask _myTaskItem;
        private ChipItem<IndmConfirmationStatus> _selectedChip;
        private bool _isActivityCreatedAutomatically;
        private bool _isValid;

        public RejectTaskPopupViewModel(BaseServices baseServices, Lazy<IActivityService> activityService, Lazy<IMyTaskService> myTaskService, Lazy<IMyTaskSettings> myTaskSettings)
            : base(baseServices)
        {
            activityService.NotNull();
            myTaskService.NotNull();
            myTaskSettings.NotNull();

            ActivityService = activityService;
            MyTaskService = myTaskService;
            MyTaskSettings = myTaskSettings;

            // This flag is read once at construction. It decides both whether a reason is required
            // and whether an activity is created after saving.
            IsActivityCreatedAutomatically = MyTaskSettings.Value.IsActivityCreatedAutomaticallyAfterTaskRejected;
        }

        private Lazy<IMyTaskService> MyTaskService { get; }

        private Lazy<IActivityService> ActivityService { get; }

        private Lazy<IMyTaskSettings> MyTaskSettings { get; }

        private ObservableCollectionExt<ChipItem<IndmConfirmationStatus>> _chipItems = new ObservableCollectionExt<ChipItem<IndmConfirmationStatus>>();
        public ObservableCollectionExt<ChipItem<IndmConfirmationStatus>> ChipItems
        {
            get => _chipItems;
            set => SetProperty(ref _chipItems, value);
        }

        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }

        public ChipItem<IndmConfirmationStatus> SelectedChip
        {
            get => _selectedChip;
            set => SetProperty(ref _selectedChip, value);
        }

        public bool IsActivityCreatedAutomatically
        {
            get => _isActivityCreatedAutomatically;
            set => SetProperty(ref _isActivityCreatedAutomatically, value);
        }

        private ValidatableObject<string> _reason = new ValidatableObject<string>();
        public ValidatableObject<string> Reason
        {
            get => _reason;
            set => SetProperty(ref _reason, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        private DelegateCommand _rejectTaskCommand;
        public DelegateCommand RejectTaskCommand =>
            _rejectTaskCommand ?? (_rejectTaskCommand = new DelegateCommand(async () =>
                    await _RejectTaskCommamdExecute()).ObservesCanExecute(() => IsValid));

        private DelegateCommand _reportImpedimentkCommand;
        public DelegateCommand ReportImpedimentCommand =>
            _reportImpedimentkCommand ?? (_reportImpedimentkCommand = new DelegateCommand(async () =>
                    await _ReportImpedimentCommandExecute()).ObservesCanExecute(() => IsValid));

        private DelegateCommand _validateReasonCommand;
        public DelegateCommand ValidateReasonCommand =>
            _validateReasonCommand ?? (_validateReasonCommand = new DelegateCommand(() => _Validate()));

        private async Task _RejectTaskCommamdExecute()
        {
            await _ChangeTaskState(IndmConfirmationStatus.Rejected);
        }

        private async Task _ReportImpedimentCommandExecute()
        {
            await _ChangeTaskState(IndmConfirmationStatus.Impediment);
        }

        /// <summary>
        /// The sequence is: show the busy indicator, write the status onto the task, then save. A
        /// failed save clears busy and closes the popup with nothing more. On success, busy is
        /// cleared before the optional activity step.
        /// </summary>
        private async Task _ChangeTaskState(IndmConfirmationStatus status)
        {
            SetIsBusy(Localizer.GetText("Bsy_Saving"));
            MyTaskItem.Status = status;

            if ((await MyTaskService.Value.SaveMyTaskAsync(MyTaskItem)).IsFailed)
            {
                SetIsNotBusy();
                CloseCommand.Execute();
                return;
            }

            SetIsNotBusy();

            // If automatic creation is off, or creating the activity fails, the popup just closes.
            // On success it stays open while the activity editor is pushed modally.
            if (IsActivityCreatedAutomatically && MyTaskItem != null)
            {
                var res = await ActivityService.Value.CreateActivityAsync(MyTaskItem);
                if (res.IsSuccess)
                {
                    IActivity activity = res.Value;
                    // The format string receives the task reference followed by a localized label
                    // chosen by status. For example, Impediment supplies the
                    // Lbl_ReportedImpediment text.
                    activity.Name = string.Format(Localizer.GetText("Lbl_RejectedTaskActivityName"),
                        MyTaskItem.Reference, status == IndmConfirmationStatus.Rejected
                            ? Localizer.GetText("Lbl_TaskRejected")
                            : Localizer.GetText("Lbl_ReportedImpediment"));
                    // The reason typed in the popup becomes the activity's note.
                    activity.Note = Reason.Value;
                    await NavigationService.NavigateToAsync<IActivity>("ActivityEditPage",
                        activity, useModalNavigation: true);
                }
                else
                {
                    CloseCommand.Execute();
                }
            }
            else
            {
                CloseCommand.Execute();
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            var task = NavigationService.GetParameterValue<IMyTask>(parameters);

            // Returning when the parameter is missing keeps any existing MyTaskItem.
            if (task == null)
                return;

            MyTaskItem = task;
            _AddValidations();
            _Validate();
        }

        private void _AddValidations()
        {
            // A null or empty reason fails this rule and shows the localized Vld_RejectReasonEmpty
            // message.
            Reason.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = Localizer.GetText("Vld_RejectReasonEmpty") });
        }

        private void _Validate()
        {
            // With automatic activity creation off, the reason is optional and IsValid is true
            // whatever Reason holds. With it on, IsValid follows the rule: for example, an empty
            // reason gives false and disables both actions.
            bool isValid = IsActivityCreatedAutomatically ? Reason.Validate() : true;
            IsValid = isValid;
        }
    }
}
