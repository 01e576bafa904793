/*
 * Shows and stores the activity and counter logging flags, and exports a diagnostic snapshot. The
 * export first checks connectivity and, on a connection other than Wi-Fi or desktop, asks before
 * going on. It then prompts for a numeric verification code and has the snapshot service validate
 * it, create a snapshot and upload it. Each failed step shows its result and stops, and every
 * early return as well as the normal end leaves the busy indicator cleared.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsLoggingViewModel : BaseSettingsViewModel
    {
        #region Fields

        private bool _logActivities;
        private bool _logCounters;

        private DelegateCommand _exportCommand;

        #endregion

        #region Services

        private ISnapshotService SnapshotService { get; }

        #endregion

        #region Ctors

        public SettingsLoggingViewModel(BaseServices baseServices, ISnapshotService snapshotService) : base(baseServices, baseServices.BasicAppSettings)
        {
            SnapshotService = Ensure.NotNull(snapshotService);
            // The fields are seeded directly from settings, so construction writes nothing back
            // through the setters.
            _logActivities = BasicAppSettings.LogActivities;
            _logCounters = BasicAppSettings.LogCounters;
        }

        #endregion

        #region Properties

        public bool IsExportDataVisible
        {
            get
            {
                // Always true, so the export section is always shown.
                return true;
            }
        }

        public bool LogActivities
        {
            get { return BasicAppSettings.LogActivities; }
            set { SetProperty(ref _logActivities, value, () => { BasicAppSettings.LogActivities = value; }); }
        }

        public bool LogCounters
        {
            get { return BasicAppSettings.LogCounters; }
            set { SetProperty(ref _logCounters, value, () => { BasicAppSettings.LogCounters = value; }); }

        }

        public DelegateCommand ExportCommand
        {
            get
            {
                return _exportCommand ??
                     (_exportCommand = new DelegateCommand(
                         async () => { await _ExportCommandExecute(); }));
            }
        }

        #endregion

        #region Private methods

        private async Task _ExportCommandExecute()
        {
            // With empty text, the busy indicator appears without a message while connectivity is
            // checked.
            SetIsBusy("");

            if (!await IsOnlineAsync(Localizer.GetText("Msg_ExportNotConnected")))
            {
                SetIsNotBusy();
                return;
            }

            // Reached only when online; a connection that is not Wi-Fi or desktop needs explicit
            // consent before export.
            if (!ConnectivityService.IsConnectedBy(SyncByConnectionType.ViaWifiOrDesktop))
            {
                if (!await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Msg_ExportConnectedCellular"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                {
                    // user chancel cellular connection Export
                    SetIsNotBusy();
                    return;
                }
            }
            else
            {
                await ShowInfoAsync(Localizer.GetText("Msg_ExportConnected"));
            }

            // Busy is cleared before the prompt, which waits for the user to type the code.
            SetIsNotBusy();

            var verificationCode = await ShowPromptAsync(Localizer.GetText("Dlg_ExportEnterCode"), Localizer.GetText("Dlg_ExportEnterCodeMessage"), keyboard: Keyboard.Numeric);

            // The code is checked before any data is prepared, so a failed check ends the export
            // with nothing created and busy already cleared.
            var checkResult = await SnapshotService.CanDoSnapshot(verificationCode);

            if (checkResult.IsFailed)
            {
                await ShowResultAsync(checkResult);
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_PreparingData"));

            var createZipResult = await SnapshotService.CreateSnapshot();

            if(createZipResult.IsFailed)
            {
                // On failure after SetIsBusy, busy is cleared before the result is shown.
                SetIsNotBusy();
                // ToResult converts the value-carrying result into the plain result type passed to
                // ShowResultAsync here.
                await ShowResultAsync(createZipResult.ToResult());
                return;
            }

            SetIsNotBusy();
            SetIsBusy(Localizer.GetText("Bsy_Exporting"));

            // Uploads the snapshot value produced by the creation step.
            var exportLogResult = await SnapshotService.UploadSnapshot(createZipResult.Value);

            if (exportLogResult.IsFailed)
            {
                SetIsNotBusy();
                await ShowResultAsync(exportLogResult);
                return;
            }

            // Success ends silently with busy cleared; no confirmation is shown.
            SetIsNotBusy();
        }

        #endregion
    }
}
