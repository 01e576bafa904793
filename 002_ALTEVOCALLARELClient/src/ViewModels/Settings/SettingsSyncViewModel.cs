/*
 * Backs the sync settings page: sync on start-up, the connection type that allows syncing tables,
 * the sync period, and clearing local data. Each setter writes to the basic app settings and calls
 * SyncSettings.Refresh only when SetProperty reports a change. Clearing storage is refused during
 * a running sync. Otherwise the user is warned, with different text when unsynced operations
 * exist, and on confirmation local data is deleted while the page shows busy.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsSyncViewModel : BaseSettingsViewModel
    {
        #region Fields

        private bool _syncOnStartUp;
        private SyncByConnectionType _syncDataBy;
        private int _selectedSyncPeriod;
        private DelegateCommand _clearLocalStorageCommand;

        #endregion

        #region Constructors

        public SettingsSyncViewModel(
            BaseServices baseServices,
            ISyncService syncService,
            ISyncSettings syncSettings)
            : base(baseServices, baseServices.BasicAppSettings)
        {
            SyncService = Ensure.NotNull(syncService);
            SyncSettings = Ensure.NotNull(syncSettings);

            // The backing field is seeded from settings, so a later set to the same value counts
            // as no change.
            _syncOnStartUp = BasicAppSettings.SyncOnStartUp;
            // This assignment goes through the setter while _syncDataBy is still at its default.
            // Any non-default stored value therefore counts as a change and is written back,
            // followed by a Refresh.
            SyncTablesByConnection = BasicAppSettings.SyncTablesByConnection;

            SyncPeriods = BasicAppSettings.SynchronizationPeriodsInMinutes;

            // This picks the stored period if it is in the list. For example, with periods [15,
            // 30, 60] and 30 stored, 30 is selected. With no match, SelectedSyncPeriod stays 0.
            if (!SyncPeriods.IsNullOrEmpty())
            {
                var syncPeriod = BasicAppSettings.SyncPeriodMinutes;

                foreach (var item in SyncPeriods)
                {
                    if (item == syncPeriod)
                    {
                        SelectedSyncPeriod = item;
                    }
                }
            }
        }

        #endregion

        #region Properties

        private ISyncService SyncService { get; }
        private ISyncSettings SyncSettings { get; }

        public bool SyncOnStartUp
        {
            // The getter reads the settings, not _syncOnStartUp, so the UI always shows the stored
            // value.
            get { return BasicAppSettings.SyncOnStartUp; }
            set
            {
                SetProperty(ref _syncOnStartUp, value, () =>
                {
                    BasicAppSettings.SyncOnStartUp = value;
                    SyncSettings.Refresh();
                });
            }
        }

        public SyncByConnectionType SyncTablesByConnection
        {
            get { return BasicAppSettings.SyncTablesByConnection; }

            set
            {
                SetProperty(ref _syncDataBy, value, () =>
                {
                    BasicAppSettings.SyncTablesByConnection = value;
                    SyncSettings.Refresh();

                    // CanSetSyncOnStartUp is derived from this property, so the view must be told
                    // that it changed too.
                    RaisePropertyChanged(nameof(CanSetSyncOnStartUp));
                });
            }
        }

        public int SelectedSyncPeriod
        {
            get { return _selectedSyncPeriod; }

            set
            {
                SetProperty(ref _selectedSyncPeriod, value, () =>
                {
                    BasicAppSettings.SyncPeriodMinutes = value;
                    SyncSettings.Refresh();
                });
            }
        }

        public List<int> SyncPeriods { get; private set; }

        /// <summary>
        /// With connection type Off, the start-up sync option is disabled.
        /// </summary>
        public bool CanSetSyncOnStartUp => SyncTablesByConnection != SyncByConnectionType.Off;

        #endregion

        #region Commands

        /// <summary>
        /// The command is enabled only while not busy. ObservesProperty re-checks that whenever
        /// IsBusy changes, so it cannot be started twice during a clear.
        /// </summary>
        public DelegateCommand ClearLocalStorageCommand => _clearLocalStorageCommand ?? (
                                                         _clearLocalStorageCommand = new DelegateCommand(
                                                        async () => await _ClearLocalStorageCommandExecute(),
                                                        () => { return !IsBusy; }).ObservesProperty(() => IsBusy));

        #region Command execute delegates

        private async Task _ClearLocalStorageCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"SettingsViewModel - Clear local storage", null, LogLevel.Information);

            #region Check synchronization

            if (SyncService.IsSynchronizing)
            {
                await ShowErrorAsync(Localizer.GetText("Msg_CannotClearDataDuringSynchronization"));
                // This resets the busy state even though busy is set only later in this method.
                SetIsNotBusy();
                return;
            }

            #endregion

            #region Show warning

            //Get check if the user has not inserted data since last synchronization
            var hasPendingDataOperations = false;

            // If the check throws, the error is swallowed and the milder warning text is shown, as
            // if nothing were pending.
            try
            {
                hasPendingDataOperations = await SyncService.HasAnyPendingOperationAsync();
            }
            catch (Exception)
            {
            }

            string warningMessage = hasPendingDataOperations ?
                Localizer.GetText("Dlg_DeleteAllOfflineDataQuestion2") :
                Localizer.GetText("Dlg_DeleteAllOfflineDataQuestion");

            var answer = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), warningMessage,
                Localizer.GetText("Dlg_Delete"), Localizer.GetText("Dlg_Cancel"));

            // Declining returns before busy is set, so no state changes.
            if (!answer)
            {
                return;
            }
            #endregion

            #region Delete local data

            // Busy is set only after confirmation, which also disables the command until the
            // finally block runs.
            SetIsBusy(Localizer.GetText("Bsy_ClearingLocalStorage"));

            try
            {
                await SyncService.CleanLocalDataAsync();
            }
            catch (Exception ex)
            {
                // A failure is shown to the user and logged. The finally block clears busy on both
                // the success path and the failure path.
                await ShowExceptionAsync(ex, Localizer.GetText("Err_ClearDataFailed"));
                Logger.Log(AnalyticsName.Environment, $"Clear of local data failed", ex, LogPriority.High);
            }
            finally
            {
                SetIsNotBusy();
            }

            #endregion
        }
        #endregion

        #endregion
    }
}
