/*
 * Runs an upgrade of the current local environment, and then sends the user either to the home
 * page or back to the login page. The upgrade command repeats the upgrade call in a loop for as
 * long as the user picks a retry option. A sync error offers retry, clear local data or stop. Any
 * other failure offers retry or stop. While the loop runs, a subscription to
 * DataSyncCounterChanged rewrites BusyText with progress, and the subscription is removed once the
 * loop ends.
 */
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    using Interfaces;
    using Extensions;

    public class UpgradePageViewModel : BaseViewModel
    {
        readonly ILocalEnvironmentService _environmentService;
        DelegateCommand _cancelCommand;
        DelegateCommand _upgradeCommand;
        public UpgradePageViewModel(BaseServices baseServices, ISyncService syncService,  ILocalEnvironmentService environmentService) 
            : base(baseServices)
        {
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
        }
        #region -------------- CONTROL PROPERTIES ------------------

        public string ClientName { get => _environmentService?.CurrentEnvironment?.Client?.Name; }
        public string ScopeName { get => _environmentService?.CurrentEnvironment?.Scope?.Name; }
        public string UpgradeMainInfo { get => Localizer.GetText("Lbl_UpgradeMainInfo", _environmentService.CurrentEnvironment?.Version?.ToString()); }
        #endregion -------- CONTROL PROPERTIES -----------------------

        #region ------------------------ COMMANDS ------------------------
        /// <summary>
        /// Both commands are created on first access and then reused. Observing IsBusy re-checks
        /// CanExecute whenever the busy state changes, so neither command can run while an upgrade
        /// or cleanup is in progress.
        /// </summary>
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => { await _CancelCommandExecute(); },
                                                                                             () => IsNotBusy).ObservesProperty(() => IsBusy));

        public DelegateCommand UpgradeCommand => _upgradeCommand ?? (_upgradeCommand = new DelegateCommand(async () => { await _UpgradeCommandExecute(); },
                                                                                             () => IsNotBusy).ObservesProperty(() => IsBusy));
        #endregion -------------------- COMMANDS ------------------------

        #region ------------------ COMMANDS EXECUTION -------------------
        private async Task _CancelCommandExecute()
        {
            // The user is logged out before leaving, so the login page starts without an active
            // session.
            await _environmentService.LogoutAsync();
            await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
        }

        private async Task _UpgradeCommandExecute()
        {
            // Returning here, before the subscription, means nothing is left subscribed when the
            // device is offline.
            if (!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForUpgrade"))) return;

            // The token is kept so that this same handler can be unsubscribed after the loop.
            var syncInfoToken = EventAggr.GetEvent<DataSyncCounterChanged>().Subscribe(_HandleSyncCountChange);

            bool tryAgain = false;
            bool upgradeDone = false;
            do
            {
                SetIsBusy(Localizer.GetText("Bsy_Upgrading"));
                // This is reset on every pass, so the loop ends unless one of the choices below
                // sets it again.
                tryAgain = false;
                var res = await _environmentService.UpgradeEnvironment();                
                if (res.IsFailed)
                {
                    if (res.HasError<Services.Infrastructure.SyncError>())
                    {
                        SetIsNotBusy();
                        
                        var tryAgainOption = Localizer.GetText("Btn_TryAgain");
                        var cleanLocalDataOption = Localizer.GetText("Btn_ClearData");
                        var stopOption = Localizer.GetText("Btn_Stop");
                        // No cancel or destruction button is passed. Any answer other than the
                        // first two options, including Stop, leaves tryAgain false and ends the
                        // loop.
                        var selectedOption = await PageDialogService.DisplayActionSheetAsync(Localizer.GetText("Dlg_UpgradeSyncFailed"), null, null, tryAgainOption, cleanLocalDataOption,stopOption );
                        
                        if(selectedOption == tryAgainOption)
                        {
                            tryAgain = true;
                        }
                        if(selectedOption == cleanLocalDataOption)
                        {
                            SetIsBusy(Localizer.GetText("Bsy_ClearingLocalStorage"));
                            // A failed cleanup is only shown to the user. The upgrade is still
                            // retried afterwards.
                            var cleanResult = await _environmentService.CleanEnvironmentAsync();
                            SetIsNotBusy();
                            if(cleanResult.IsFailed )
                            {
                                await ShowResultAsync(cleanResult);
                            }
                            tryAgain = true;
                        }
                    }
                    else
                    {
                        SetIsNotBusy();
                        // The boolean answer from the dialog decides directly whether the loop
                        // repeats.
                        tryAgain = await ShowDialogAsync(Localizer.GetText("Err_UpgradeFailed"), GetResultErrorsString(res), Localizer.GetText("Btn_TryAgain"), Localizer.GetText("Btn_Stop"));
                    }
                    
                }
                else
                {
                    // Success is recorded here, and the navigation target is chosen from it after
                    // the loop.
                    upgradeDone = true;
                    await ShowResultAsync(res);
                }

            }
            while (tryAgain);
            
            EventAggr.GetEvent<DataSyncCounterChanged>().Unsubscribe(syncInfoToken);
            SetIsNotBusy();
            if (upgradeDone)
            {
                await NavigationService.NavigateToAsync("/MainPage/BaseNavigationPage/HomePage");
            } 
            else
            {
                // Stopping after any failure logs out and returns to login, the same as Cancel
                // does.
                await _environmentService.LogoutAsync();
                await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        private void _HandleSyncCountChange(DataSyncProgressInfo progressInfo)
        {
            // The overall percentage is empty when either value is null or the maximum is zero,
            // which avoids dividing by zero. For example, 3 of 4 gives 0.75, which "P0" formats as
            // about 75% in the localizer's culture.
            var progress  =  progressInfo.CurrentProgress == null || progressInfo.MaxProgress == null || progressInfo.MaxProgress.Value == 0 ? "" : 
                (progressInfo.CurrentProgress.Value / (double) progressInfo.MaxProgress.Value).ToString("P0", Localizer.CurrentCulture);
            var stageProgress = progressInfo.CurrentStageProgress == null || progressInfo.MaxStageProgress == null ? "" : $"{progressInfo.CurrentStageProgress}/{progressInfo.MaxStageProgress}";
            // Parts are joined only when they are present. For example, stage 2 of 5 at 3 of 4
            // gives "2/5 - <stage name> (75%)".
            var progressText = (stageProgress.IsNullOrEmpty() ? "" : stageProgress + " - ") + progressInfo.CurrentStageName + (progress.IsNullOrEmpty() ? "" : $" ({progress})");
            BusyText = Localizer.GetText("Msg_LineBreak", Localizer.GetText("Dlg_UpgradeDataSynchronization"), progressText);            
        }


        #endregion -------------- COMMANDS EXECUTION -------------------
    }
}
