/*
 * Collects the name, kind and usage type for merging protocols that arrive in a
 * ProtocolMergeParams object through navigation. InitializeAsync sorts those protocols by name,
 * derives the output format from the first one's media type, and asks the lazily resolved protocol
 * service for a name proposal. It then sets the defaults Final and External and adds the file name
 * rules. Accepting writes the choices into the same params object and navigates to the signature
 * template list page.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ProtocolMergeSetupViewModel : BaseViewModel
    {
        /// <summary>
        /// Lazy, so the service is only resolved on the first Value access in InitializeAsync.
        /// </summary>
        private readonly Lazy<IProtocolService> _protocolService;

        private ProtocolMergeParams _mergeParams;

        private ProtocolKind _protocolKind;

        private IndmAttachmentUsageType _protocolUsageType;

        private bool _isValid;

        private DelegateCommand _validateProtocolFileNameCommand;

        private DelegateCommand _cancelMergeCommand;

        private DelegateCommand _acceptCommamd;

        public ProtocolMergeSetupViewModel(BaseServices baseServices,
                                           Lazy<IProtocolService> protocolService,
                                           IProtocolSettings protocolSettings) : base(baseServices)
        {
            _protocolService = protocolService ?? throw new ArgumentNullException(nameof(protocolService));
            AppSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
        }

        public IBaseSettings AppSettings { get; private set; }

        public ProtocolMergeParams MergeParams
        {
            get => _mergeParams;
            set => SetProperty(ref _mergeParams, value);
        }

        private ValidatableObject<string> _protocolFileName = new ValidatableObject<string>();

        public ValidatableObject<string> ProtocolFileName
        {
            get => _protocolFileName;

            set => SetProperty(ref _protocolFileName, value);
        }

        public ProtocolKind ProtocolKind
        {
            get => _protocolKind;

            // Unlike the generation setup, choosing Partial does not change the format; the format
            // is fixed by the protocols' media type.
            set => SetProperty(ref _protocolKind, value, () => RaisePropertyChanged(nameof(ProtocolKindHelpText)));

        }

        public string ProtocolKindHelpText => ProtocolKind == ProtocolKind.Partial ? Localizer.GetText("Hlp_ProtocolKindPartial") : Localizer.GetText("Hlp_ProtocolKindFinal");

        public IndmAttachmentUsageType ProtocolUsageType
        {
            get => _protocolUsageType;

            set => SetProperty(ref _protocolUsageType, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public DelegateCommand ValidateProtocolFileNameCommand =>
            _validateProtocolFileNameCommand ?? (_validateProtocolFileNameCommand = new DelegateCommand(_Validate));

        public DelegateCommand CancelMergeCommand =>
            _cancelMergeCommand ?? (_cancelMergeCommand = new DelegateCommand(async () =>
            {
                Logger.LogActivity(AnalyticsName.Command, "ProtocolMergeSetupViewModel - Cancel");
                await NavigationService.NavigateBackAsync();

            }, () => IsNotBusy).ObservesProperty(() => IsBusy));

        public DelegateCommand AcceptCommamd =>
            _acceptCommamd ?? (_acceptCommamd = new DelegateCommand(async () => { await _AcceptCommandExecute(); }).ObservesCanExecute(() => IsValid));

        private async Task _AcceptCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ProtocolMergeSetupViewModel - Merge");

            // Mutates the params object received from navigation and passes that same instance on.
            MergeParams.Name = ProtocolFileName.Value;
            MergeParams.LocalStorageName = Guid.NewGuid().ToString();
            MergeParams.Kind = ProtocolKind;
            MergeParams.UsageType = ProtocolUsageType;


            await NavigationService.NavigateToAsync<ProtocolMergeParams>("ProtocolSignatureTemplateListPage", MergeParams);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            var mergeParams = NavigationService.GetParameterValue<ProtocolMergeParams>(parameters);

            if (mergeParams == null)
            {
                Logger.Log(AnalyticsName.Navigation, "Navigation to ProtocolMergeSetupViewModel without valid parameter.", LogType.Event, LogLevel.Error);
                await NavigationService.NavigateBackAsync();
                return;


            }

            // After sorting, the alphabetically first protocol decides the output format in
            // _GetOutputFormat.
            mergeParams.Protocols = mergeParams.Protocols.OrderBy(x => x.Name).ToList();
            MergeParams = mergeParams;
            MergeParams.OutputFormat = _GetOutputFormat();

            // The name proposal is based on the task carried inside the merge parameters.
            ProtocolFileName.Value =await  _protocolService.Value.GetProtocolNameProposal(MergeParams.MyTask);

            ProtocolKind = ProtocolKind.Final;
            ProtocolUsageType = IndmAttachmentUsageType.External;

            _AddValidations();
        }

        private ProtocolOutputFormat _GetOutputFormat()
        {
            // An empty protocol list or a missing media type yields Other, which reaches the
            // default branch and throws.
            var type = MergeParams?.Protocols.FirstOrDefault()?.MediaType ?? MediaTypeEnum.Other;

            switch (type)
            {
                case MediaTypeEnum.Document:
                    return ProtocolOutputFormat.Docx;
                case MediaTypeEnum.Pdf:
                    return ProtocolOutputFormat.Pdf;
                case MediaTypeEnum.Html:
                    return ProtocolOutputFormat.Html;
                default:
                    throw new InvalidOperationException("Unknown format for protocol generation " + type.GetDescription());
            }
        }

        private void _AddValidations()
        {
            _protocolFileName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Localizer.GetText("Vld_ProtocolNameEmpty")
            });

            _protocolFileName.Validations.Add(new IsValidFileNameRule
            {
                ValidationMessage = Localizer.GetText("Vld_ProtocolNameInvalidChars")
            });
        }

        private void _Validate()
        {
            // IsValid drives AcceptCommamd through ObservesCanExecute, so a failing rule disables
            // the merge.
            IsValid = _protocolFileName.Validate();
        }

    }


}
