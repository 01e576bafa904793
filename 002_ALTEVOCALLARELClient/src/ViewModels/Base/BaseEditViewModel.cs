/*
 * Base class for Prism edit pages over one entity of type T. On navigation the subclass fills Item
 * from the parameters. The item data is then copied into properties, a deep-copy backup is taken,
 * validations are added and run, and the leave behaviour is read from app settings. Save, cancel
 * and back commands navigate back with one shared EditResults<T>, which holds the operation and
 * the record. When Prism asks whether leaving is allowed, the edited Item is compared with the
 * backup. Depending on the leave behaviour, the changes are auto-saved, the user is asked, or the
 * backup is restored.
 */
using System;
using System.Threading.Tasks;

using Prism.Navigation;

using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;

using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels.Base
{
    public abstract class BaseEditViewModel<T> : BaseViewModel, IConfirmNavigationAsync where T : class, IBaseEntity
    {
        #region Private fields
        private T _item;
        private bool _isValid;
        /// <summary>
        /// Created once in the constructor. The save and leave paths change it, and every
        /// navigate-back passes this same instance, so the previous page sees the last operation
        /// and record written here.
        /// </summary>
        private EditResults<T> FinalEditResult;
        private DelegateCommand _cancelItemCommand;
        private DelegateCommand _goBackCommand;
        private DelegateCommand _saveItemCommand;
        private DelegateCommand _validateItemCommand;
        #endregion

        #region Abstract methods
        /// <summary>
        /// Performs a deep validation, that can be time/performance consuming (DB queries, etc). <br></br>
        /// Result of this validation is set to the IsValid property.
        /// </summary>
        protected abstract Task ValidateItemCommandExecuteAsync();
        /// <summary>
        /// Loads item data to properties. This method merges properties from Item and from child class itself. 
        /// </summary>
        protected abstract Task LoadItemToPropertiesAsync();
        /// <summary>
        /// Updates item from properties. This method pushes properties from item and from child class itself.
        /// </summary>
        protected abstract Task UpdateItemFromPropertiesAsync();
        /// <summary>
        /// Executes save of stored Item.
        /// </summary>
        protected abstract Task<bool> SaveItemAsync();
        /// <summary>
        /// Called on naviation. Handles all param and performs additional load.<br></br>
        /// Item has to be filled after execution of this method.
        /// </summary>
        /// <param name="parameters">Input of navigation.</param>
        protected abstract Task OnNavigatedToExecuteAsync(INavigationParameters parameters);
        /// <summary>
        /// Adds validations.
        /// </summary>
        /// <remarks>Runs before validation! <seealso cref="ValidateItemCommand"/></remarks>
        protected abstract void AddValidations();
        #endregion

        #region Constructors
        public BaseEditViewModel(BaseServices baseServices) : base(baseServices)
        {
            FinalEditResult = new EditResults<T>();
        }
        #endregion

        #region Public properties
        public T Item
        {
            get => _item;
            // Prism's SetProperty runs the callback only when the new value differs from the old
            // one. So RaiseOnItemPropertyChanged fires on a real replacement, such as RestoreItem
            // assigning a copy.
            set => SetProperty(ref _item, value, () =>
                                                 {
                                                     RaiseOnItemPropertyChanged();
                                                 });
        }

        /// <summary>
        /// Is set when loaded and when saved
        /// </summary>
        protected T Backup { get; set; }

        /// <summary>
        /// A null Item gives null == false, which is false, so it counts as unchanged. Otherwise
        /// the result depends on how T implements Equals against the deep-copied Backup.
        /// </summary>
        public bool IsItemChanged => Item?.Equals(Backup) == false;

        /// <summary>
        /// Stays at its default until OnNavigatedTo finishes, and the leave check lets the page go
        /// without checks while it is default. After a save or cancel it is set to IgnoreChanges,
        /// which is neither AutoSave nor Notify, so a later leave check neither saves nor prompts.
        /// </summary>
        protected OnEditLeaveBehaviour OnEditLeave { get; set; }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        #endregion

        #region Commands
        public DelegateCommand CancelItemCommand
        {
            get
            {
                if (_cancelItemCommand == null)
                {
                    // Enabled only while not busy. ObservesProperty re-queries CanExecute whenever
                    // IsBusy raises a change.
                    _cancelItemCommand = new DelegateCommand(async () => await _CancelItemCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy);
                }
                return _cancelItemCommand;
            }
        }

        public DelegateCommand GoBackCommand
        {
            get
            {
                if (_goBackCommand == null)
                {
                    _goBackCommand = new DelegateCommand(async () => await _GoBackCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy);
                }
                return _goBackCommand;
            }
        }

        public DelegateCommand SaveItemCommand
        {
            get
            {
                if (_saveItemCommand == null)
                {
                    // These observers make the Save button re-evaluate CanSaveItem when edit
                    // permission, validity or busy state change.
                    _saveItemCommand = new DelegateCommand(
                        async () => await _SaveItemCommandExecute(),
                        CanSaveItem
                        ).ObservesProperty(() => Item.IsEditable).ObservesProperty(() => IsValid).ObservesProperty(() => IsBusy);
                }
                return _saveItemCommand;
            }
        }

        public DelegateCommand ValidateItemCommand
        {
            get
            {
                if (_validateItemCommand == null)
                {
                    // Has no CanExecute, so validation can run even while busy.
                    _validateItemCommand = new DelegateCommand(async () => await ValidateItemCommandExecuteAsync());
                }
                return _validateItemCommand;
            }
        }

        #endregion

        #region Command Executes
        /// <summary>
        /// Properties are pushed into Item first so the save sees the edits. A fresh backup and
        /// IgnoreChanges are set only after a successful save, before navigating back. A failed
        /// save keeps the user on the page.
        /// </summary>
        private async Task _SaveItemCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Save");
            await UpdateItemFromPropertiesAsync();

            if (await _SaveCurrentItem())
            {
                BackupItem();
                OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                
                await NavigationService.NavigateBackAsync(FinalEditResult);
            }
        }

        private async Task _CancelItemCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Cancel");

            // With AutoSave, cancelling switches to IgnoreChanges so the leave check does not save
            // the edits. Under other behaviours the leave check still runs, so Notify can still
            // prompt.
            if (OnEditLeave == OnEditLeaveBehaviour.AutoSave)
            {
                OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                FinalEditResult.Record = Item;
            }
            await NavigationService.NavigateBackAsync(FinalEditResult);
        }

        private async Task _GoBackCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Go back");
            
            // OnEditLeave is left unchanged here, so the leave check in CanNavigateAsync still
            // decides whether to save, prompt or restore.
            FinalEditResult.Record = Item;
            await NavigationService.NavigateBackAsync(FinalEditResult);
        }

        #endregion

        #region Virtual Methods
        protected virtual bool CanSaveItem()
        {
            // The null check comes first so the later Item accesses cannot throw.
            return (Item != null) && IsValid && Item.IsEditable && !IsBusy;
        }
        #endregion

        #region BaseViewModel Overrides
        /// <summary>
        /// Order matters. Item must exist before properties load. The backup is taken after loading
        /// so it matches the shown state. Validations are added before the first validation run.
        /// OnEditLeave is set last, so a leave attempt during loading passes the default-behaviour
        /// check.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await OnNavigatedToExecuteAsync(parameters);
            await RunSafe(LoadItemToPropertiesAsync(), Localizer.GetText("Bsy_Loading"), Localizer.GetText("Err_DataLoadFailed"));

            BackupItem();
            AddValidations();
            ValidateItemCommand.Execute();

            OnEditLeave = BasicAppSettings.OnEditLeaveBehaviour;
            RaiseDataLoaded();
        }
        #endregion

        #region IConfirmNavigationAsync
        /// <summary>
        /// <c>true</c> = navigation is allowed.<br></br>
        /// <c>false</c> = navigation is cancelled.
        /// </summary>
        public async Task<bool> CanNavigateAsync(INavigationParameters parameters)
        {
            // We don't want to ask again when navigating back from dialog popup
            MsgDialogParams msgParams = NavigationService.GetParameterValue<MsgDialogParams>(parameters);
            if (msgParams != null)
            {
                return true;
            }

            // Every navigation that is not a return from a message dialog goes through the change
            // check.
            return await _OnEditPageLeaveAsync();
        }

        #endregion

        #region Private Methods
        /// <remarks>This method saves Item, sets EditOperation and changes it back to None/Modified if needed.</remarks>
        private async Task<bool> _SaveCurrentItem()
        {         
            // An empty Id marks a new record as Added. For an existing record the earlier
            // operation value is kept until the save result is known.
            if (Item.Id.IsNullOrEmpty())
            {
                FinalEditResult.EditOperation = EditOperation.Added;
            }

            bool success = await SaveItemAsync();
            if (success)
            {
                // On success, a new record stays Added and an existing one becomes Modified. For
                // example, an item with an empty Id is Added both before and after a successful
                // save.
                if (FinalEditResult.EditOperation != EditOperation.Added) FinalEditResult.EditOperation = EditOperation.Modified;
            }
            else
            {
                // A failed save reports Modified, even for a new record.
                FinalEditResult.EditOperation = EditOperation.Modified;          
            }
            FinalEditResult.Record = Item;
            return success;
        }

        /// <returns>
        /// <c>true</c> = Leave the page . <br></br>
        /// <c>false</c> = Cancel to leave page.
        /// </returns>
        private async Task<bool> _OnEditPageLeaveAsync()
        {
            // Navigating while item is still loading or loading was unsuccessful
            if (Item == null)
            {
                return true;
            }
            // Edit behaviour not set -> do nothing
            if (OnEditLeave == default(OnEditLeaveBehaviour))
            {
                return true;
            }
            // Item cannot be changed -> do nothing
            if (!Item.IsEditable)
            {
                return true;
            }

            // Edits still held in properties must be written into Item before it is compared with
            // Backup.
            await UpdateItemFromPropertiesAsync();

            if (IsItemChanged)
            {
                // Runs the full validation so IsValid reflects the current edits before a branch
                // is chosen.
                await ValidateItemCommandExecuteAsync();

                // Under AutoSave an invalid item is not saved. Control falls through to setting
                // Record and returning true, so the page is left without saving.
                if (OnEditLeave == OnEditLeaveBehaviour.AutoSave)
                {
                    if (IsValid)
                    {
                        // Local changes saved - new data is on the server
                        return await _SaveCurrentItem();
                    }
                }
                 
                else if (OnEditLeave == OnEditLeaveBehaviour.Notify)
                {
                    if (IsValid)
                    {
                        // Answering Yes returns the save result, so a failed save blocks leaving.
                        if (await ShowDialogAsync(Localizer.GetText("Dlg_DataChanged"), Localizer.GetText("Msg_SaveChanges"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                        {
                            // Changes saved - new data is on the server
                            return await _SaveCurrentItem();
                        }
                        else
                        {
                            // Drop changes
                            RestoreItem();

                            // After No, the restored item is reported as Modified and leaving is
                            // allowed.
                            FinalEditResult.EditOperation = EditOperation.Modified;
                        }
                    }
                    else
                    {
                        // Confirmation dialog
                        bool confirm = await ShowDialogAsync(Localizer.GetText("Dlg_DataChanged"), Localizer.GetText("Msg_LeavePageWithInvalidChanges"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));
                        // For invalid changes the operation is None whichever answer is given. No
                        // returns false, which cancels the navigation and keeps the edits.
                        FinalEditResult.EditOperation = EditOperation.None;

                        if (confirm)
                        {
                            // Drop changes
                            RestoreItem();
                        }

                        return confirm;
                    }
                }
            }
            else
            {
                // With no changes, the previous page is told nothing was edited.
                FinalEditResult.EditOperation = EditOperation.None;
            }
            // Reached when leaving without a save. The record passed back is the current, possibly
            // restored, Item.
            FinalEditResult.Record = Item;

            return true;
        }

        #endregion

        #region protected methods
        /// <summary>
        /// For subclasses whose navigation parameters are unusable. IgnoreChanges and None are set
        /// before going back, so the leave check does not save or prompt and the caller gets no
        /// operation.
        /// </summary>
        protected async Task HandleBadNavigationParamsAsync()
        {
            // This should technically never happen
            Logger.Log(AnalyticsName.Navigation, "Navigation to " + GetType().Name + " without valid parameter.", LogType.Event, LogLevel.Error);

            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
            FinalEditResult.EditOperation = EditOperation.None;

            await NavigationService.NavigateBackAsync(FinalEditResult);
        }
        #endregion

        #region RevertAbility
        protected virtual void BackupItem()
        {
            if (Item != null)
            {
                // The deep copy keeps later edits to Item out of Backup. A null Item leaves the
                // previous backup in place.
                Backup = Item.DeepCopy();
            }
        }

        protected virtual void RestoreItem()
        {
            if (Backup != null)
            {
                // A copy is restored rather than Backup itself, so Backup stays untouched for
                // later comparisons and restores.
                Item = Backup.DeepCopy();
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Splits save into task, so it wont block execution.<br></br>
        /// Shows busy indicator while saving.<br></br>Catches 
        /// errors and logs them.
        /// </summary>
        /// <param name="task">Task for execution.</param>
        /// <returns>Result of task execution.</returns>
        protected async Task<bool> SaveItemSafe(Task task)
        {
            try
            {
                // The busy text is set before awaiting. The passed task may already be running,
                // since it is created by the caller.
                SetIsBusy(Localizer.GetText("Bsy_Saving"));
                await task;
                return true;
            }
            catch (Exception e)
            {
                // Any exception from the task is logged with high priority and shown to the user.
                // The method then returns false instead of rethrowing.
                Logger.Log(AnalyticsName.DataSave, "Save of " + typeof(T).Name + " failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_DataSaveFailed"));
            }
            finally
            {
                // Runs on both success and failure, so the busy indicator is always cleared.
                SetIsNotBusy();
            }
            return false;
        }
        #endregion

        #region OnItemPropertyChanged
        /// <summary>
        /// Empty hook, called from the Item setter only when a different instance is assigned.
        /// </summary>
        protected virtual void RaiseOnItemPropertyChanged()
        {
        }
        #endregion

        #region Destructors
        /// <summary>
        /// Drops three cached commands before the base cleanup; their getters would create new
        /// instances if used again.
        /// </summary>
        public override void Destroy()
        {
            _saveItemCommand = null;
            _cancelItemCommand = null;
            _validateItemCommand = null;

            base.Destroy();
        }
        #endregion
    }
}
