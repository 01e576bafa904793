/*
 * Collects the settings for generating a protocol for one task: file name, kind, output format,
 * attachment usage type, time zone and summary options. InitializeAsync reads the task from the
 * navigation parameters, fills in defaults from the protocol service and settings, builds the time
 * zone list and adds the file name validation rules. ValidateProtocolFileNameCommand sets IsValid,
 * and IsValid together with IsBusy decides whether AcceptCommamd can run. On accept, the code
 * checks the summary and overwrite conditions, may sync pending attachments, then packs all
 * choices into ProtocolGenerationParams and navigates to the template list page.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.Protocols;
using ALTEVO.CALLAREL.Client.Validations;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ProtocolGenerationSetupViewModel : BaseViewModel
    {
        /// <summary>
        /// Set after the first list build, so a later InitializeAsync on the same instance keeps
        /// the existing TimeZoneInfos instead of rebuilding it.
        /// </summary>
        private bool _isTimeZonesLoaded = false;
        private readonly IProtocolService _protocolService;
        private readonly IProtocolSettings _protocolSettings;
        private readonly IAttachmentService _attachmentService;
        private readonly IAttachmentSettings _attachmentSettings;
        private readonly IWorkingTimeSettings _workingTimeSettings;


        public ProtocolGenerationSetupViewModel(BaseServices baseServices,
                                                IProtocolService protocolService,
                                                IProtocolSettings protocolSettings,
                                                IAttachmentService attachmentService,
                                                IAttachmentSettings attachmentSettings,
                                                IWorkingTimeSettings workingTimeSettings) : base(baseServices)
        {
            _protocolService = Ensure.NotNull(protocolService);
            _protocolSettings = Ensure.NotNull(protocolSettings);
            _attachmentService = Ensure.NotNull(attachmentService);
            _attachmentSettings = Ensure.NotNull(attachmentSettings);
            _workingTimeSettings = Ensure.NotNull(workingTimeSettings);
        }

        public IBaseSettings AppSettings => _protocolSettings;

        private IMyTask _myTaskItem;

        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }
        private ValidatableObject<string> _protocolFileName = new ValidatableObject<string>();

        public ValidatableObject<string> ProtocolFileName
        {
            get => _protocolFileName;
            set => SetProperty(ref _protocolFileName, value);
        }

        private ProtocolKind _protocolKind;

        public ProtocolKind ProtocolKind
        {
            get => _protocolKind;
            set
            {
                // SetProperty returns true only when the value actually changed, and its callback
                // refreshes ProtocolKindHelpText. Choosing Partial forces Docx output. Switching
                // back to Final leaves the format at Docx rather than restoring the setting's
                // value.
                if (SetProperty(ref _protocolKind, value, () => RaisePropertyChanged(nameof(ProtocolKindHelpText))))
                {
                    if (value == ProtocolKind.Partial)
                    {
                        ProtocolFileFormat = ProtocolOutputFormat.Docx;
                    }
                }
            }
        }

        
        public string ProtocolKindHelpText => ProtocolKind == ProtocolKind.Partial ? Localizer.GetText("Hlp_ProtocolKindPartial") : Localizer.GetText("Hlp_ProtocolKindFinal");

        private IndmAttachmentUsageType _protocolUsageType;

        public IndmAttachmentUsageType ProtocolUsageType
        {
            get => _protocolUsageType;
            set => SetProperty(ref _protocolUsageType, value);
        }

        private ProtocolOutputFormat _protocolFileForamat;

        public ProtocolOutputFormat ProtocolFileFormat
        {
            get => _protocolFileForamat;
            set => SetProperty(ref _protocolFileForamat, value);
        }

        private bool _isValid;

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);

        }

        /// <summary>
        /// Read from the settings on every access; no change notification is raised for it.
        /// </summary>
        public bool IsTimezoneSupportEnabled => _workingTimeSettings.IsTimezoneSupportEnabled;

        private bool _isUseCustomTimeZone;

        public bool IsUseCustomTimeZone
        {
            get => _isUseCustomTimeZone;
            set => SetProperty(ref _isUseCustomTimeZone, value);
        }

        private ITimeZoneInfoExt _selectedTimeZoneInfo;

        public ITimeZoneInfoExt SelectedTimeZoneInfo
        {
            get => _selectedTimeZoneInfo;
            set
            {
                SetProperty(ref _selectedTimeZoneInfo, value);
                // Copies the selection into the task, so the chosen zone travels with MyTaskItem
                // into the generation parameters. This runs even when SetProperty saw no change.
                if (MyTaskItem != null) MyTaskItem.TimeZone = SelectedTimeZoneInfo;
            }
        }

        /// <summary>
        /// Contents are replaced through Reset in InitializeAsync, with the task's own zone first.
        /// </summary>
        private ObservableCollectionExt<TimeZoneInfoExt> _timeZoneInfos = new ObservableCollectionExt<TimeZoneInfoExt>();

        public ObservableCollectionExt<TimeZoneInfoExt> TimeZoneInfos
        {
            get => _timeZoneInfos;
            set => SetProperty(ref _timeZoneInfos, value);
        }
        private bool _isSummaryProtocol;

        public bool IsSummaryProtocol
        {
            get => _isSummaryProtocol;
            set => SetProperty(ref _isSummaryProtocol, value);

        }

        private bool _isSummaryProtocolIncludeFinished;

        public bool IsSummaryProtocolIncludeFinished
        {
            get => _isSummaryProtocolIncludeFinished;
            set => SetProperty(ref _isSummaryProtocolIncludeFinished, value);
        }
        /// <summary>
        /// Defaults to true while the finished flag defaults to false, so a summary covers only
        /// unfinished items unless the user changes it.
        /// </summary>
        private bool _isSummaryProtocolIncludeUnfinished = true;

        public bool IsSummaryProtocolIncludeUnfinished
        {
            get => _isSummaryProtocolIncludeUnfinished;
            set => SetProperty(ref _isSummaryProtocolIncludeUnfinished, value);
        }



        private DelegateCommand _validateProtocolFileNameCommand;

        public DelegateCommand ValidateProtocolFileNameCommand =>
            _validateProtocolFileNameCommand ?? (_validateProtocolFileNameCommand = new DelegateCommand(_Validate));

        /// <summary>
        /// Runs every rule added by _AddValidations. Until this command runs, IsValid stays false
        /// and Accept stays disabled.
        /// </summary>
        private void _Validate()
        {
            var isValid = _protocolFileName.Validate();

            IsValid = isValid;
        }

        private DelegateCommand _cancelGenerationCommand;

        public DelegateCommand CancelGenerationCommand =>
            _cancelGenerationCommand ?? (_cancelGenerationCommand = new DelegateCommand(async () =>
            {
                Logger.LogActivity(AnalyticsName.Command, "ProtocolGenerationSetupViewModel - Cancel");
                await NavigationService.NavigateBackAsync();
            }, () => IsNotBusy).ObservesProperty(() => IsBusy));

        private DelegateCommand _acceptCommamd;

        /// <summary>
        /// Enabled only when not busy and valid; both properties are observed so the button state
        /// refreshes when either changes.
        /// </summary>
        public DelegateCommand AcceptCommamd =>
            _acceptCommamd ?? (_acceptCommamd = new DelegateCommand(async () => { await _AcceptExecute(); }, () => IsNotBusy && IsValid)
            .ObservesProperty(() => IsBusy).ObservesProperty(() => IsValid));

        private async Task _AcceptExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ProtocolGenerationSetupViewModel - Accept");

            //summary protocols 
            if (IsSummaryProtocol)
            {
                // The check runs only for summary protocols; a failed result is shown to the user
                // and the accept stops there.
                var result = await _protocolService.CanGenerateSummaryProtocol(MyTaskItem, IsSummaryProtocolIncludeFinished, IsSummaryProtocolIncludeUnfinished);

                if (result.IsFailed)
                {
                    await ShowResultAsync(result, null, null, false);
                    return;
                }
            }

            //overwriting protocol
            var canOverwriteProtocolResult = await _protocolService.CanOverwriteProtocol(MyTaskItem,ProtocolKind==ProtocolKind.Partial? IndmAttachmentType.PartialProtocol: IndmAttachmentType.Protocol);


            // Only a SignedProtocolWriteError leads to a prompt, and the user must answer Yes to
            // continue. Other errors in the result are not checked here.
            if (canOverwriteProtocolResult.HasError<SignedProtocolWriteError>() )
            {
                //Overwriting
                if (!await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), canOverwriteProtocolResult.Errors.First().Message, Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                    return;
            }


            // Busy state disables both commands while attachments are checked and possibly synced.
            SetIsBusy("");

            // False means the user cancelled at the offline prompt; busy is cleared and the page
            // stays open.
            if (!await _UploadAttachments(ProtocolUsageType))
            {
                SetIsNotBusy();
                return;
            }


            SetIsNotBusy();




            // A new GUID is used as the local storage name on each accept, so repeated accepts
            // never reuse a name.
            var generateParams = new ProtocolGenerationParams()
            {
                Name = ProtocolFileName.Value,
                LocalStorageFileName = Guid.NewGuid().ToString(),
                MyTask = MyTaskItem,
                Kind = ProtocolKind,
                OutputFormat = ProtocolFileFormat,
                UsageType = ProtocolUsageType,
                IsSummaryProtocol = IsSummaryProtocol,
                IsSummaryProtocolIncludeFinished = IsSummaryProtocolIncludeFinished,
                IsSummaryProtocolIncludeUnfinished = IsSummaryProtocolIncludeUnfinished
            };

            await NavigationService.NavigateToAsync<ProtocolGenerationParams>("ProtocolTemplateListPage", generateParams);
        }

        private async Task<bool> _UploadAttachments(IndmAttachmentUsageType usageType)
        {
            if (MyTaskItem?.OrderItem == null) return true;

            var attachments = await _attachmentService.GetAttachmentsAsync(MyTaskItem, IndmAttachmentType.Attachment);

            if (usageType == IndmAttachmentUsageType.External)
            {
                attachments = attachments.Where(x => x.UsageType == IndmAttachmentUsageType.External).ToList();
            }

            var notSyncedAttachments = attachments.Where(t => t.CloudStatus == AttachmentCloudStatus.ToUpload
                                                              || t.CloudStatus == AttachmentCloudStatus.ToDownload).ToList();



            if (notSyncedAttachments.Any())
            {
                // When online, both answers continue (true): Yes first syncs the pending
                // attachments, No skips the sync. When offline, the dialog answer alone decides
                // whether generation continues.
                if (ConnectivityService.IsConnected())
                {
                    if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"),
                                              Localizer.GetText("Dlg_QuestionCreateProtocolUploadAttachments", notSyncedAttachments.Count),
                                              Localizer.GetText("Dlg_Yes"),
                                              Localizer.GetText("Dlg_No")))
                    {
                        // The busy and error texts go to RunSafe. Its return value is not
                        // inspected, so the method returns true after the sync call either way.
                        await RunSafe(_attachmentService.SyncAttachmentsAsync(notSyncedAttachments, true, true),
                                      Localizer.GetText("Bsy_SyncAttachments"),
                                      Localizer.GetText("Err_SynchronizationFailed"));

                    }

                    return true;
                }
                else
                    return await ShowDialogAsync(Localizer.GetText("Dlg_YouAreOffline"),
                                                             Localizer.GetText("Dlg_QuestionCreateProtocolOfflineAttachmentsNotUploaded"),
                                                             Localizer.GetText("Dlg_Continue"),
                                                             Localizer.GetText("Dlg_Cancel"));

            }
            else
                return true;
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // Without a task in the parameters the page logs an error and navigates back, leaving
            // all fields at their defaults.
            var myTask = NavigationService.GetParameterValue<IMyTask>(parameters);

            if (myTask == null)
            {
                Logger.Log(AnalyticsName.Navigation, "Navigation to ProtocolGenerationSetupViewModel without valid parameter.", LogType.Event, LogLevel.Error);
                await NavigationService.NavigateBackAsync();
                return;

            }
            MyTaskItem = myTask;
            // Every initialization resets the form: the proposed name comes from the service, kind
            // is Final, the format comes from the protocol settings and the usage type from the
            // attachment settings.
            ProtocolFileName.Value = await _protocolService.GetProtocolNameProposal(MyTaskItem);
            ProtocolKind = ProtocolKind.Final;
            ProtocolFileFormat = _protocolSettings.ProtocolOutputFileFormat;
            ProtocolUsageType = _attachmentSettings.DefaultAttachmentUsageType;


            // Uses the task's zone if it has one, otherwise the device's local zone.
            var timeZone = MyTaskItem?.TimeZone ?? new TimeZoneInfoExt(TimeZoneInfo.Local);

            if (!_isTimeZonesLoaded)
            {
                var timeZonesL = TimeZoneInfo.GetSystemTimeZones().Select(x => new TimeZoneInfoExt(x)).ToList();

                // Moves the task's zone to the top without duplicating it. For example, if it sits
                // at index 40 of the system list, it is removed there and reinserted at index 0.
                var itemToRemove = timeZonesL.FirstOrDefault(x => x.ZoneInfo.Id == timeZone.ZoneInfo.Id);
                if (itemToRemove != null)
                    timeZonesL.Remove(itemToRemove);

                // The cast requires the ITimeZoneInfoExt instance to be a TimeZoneInfoExt; any
                // other implementation throws InvalidCastException.
                timeZonesL.Insert(0, (TimeZoneInfoExt)timeZone);

                TimeZoneInfos.Reset(timeZonesL);

                _isTimeZonesLoaded = true;
            }


            // Setting the selection also writes it back to MyTaskItem.TimeZone through the
            // property setter.
            SelectedTimeZoneInfo = timeZone;
            // Rules are added but not run here, so IsValid stays false until
            // ValidateProtocolFileNameCommand executes.
            _AddValidations();
        }

        #region validation

        private void _AddValidations()
        {
            _protocolFileName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Localizer.GetText("Vld_ProtocolNameEmpty")
            });
            _protocolFileName.Validations.Add(new IsValidFileNameRule()
            {
                ValidationMessage = Localizer.GetText("Vld_ProtocolNameInvalidChars")
            });
        }
        #endregion
    }
}
