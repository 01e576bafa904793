/*
 * Lets the user view and edit the volume of a single service request item. Which item is edited
 * depends on the navigation parameters: an item passed in directly, a new item built from a chosen
 * configuration material for a passed service request, or an entry picked from a passed list of
 * scanned items. The mode flags (IsEditMode, IsScanningMode, CanEditMaterial) tell the view which
 * of these stages is showing. _serviceRequestId is captured on navigation so that newly created
 * items can be linked to their request. Saving validates only Volume, copies it back onto Item and
 * upserts Item through the service request service.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ArticleEditViewModel : BaseEditViewModel<ServiceRequestItem>
    {
        private IMaterialService _materialService { get; }
        private ICodeScanService _codeScanService { get; }
        private IServiceRequestService _serviceRequestService { get; }

        /// <summary>
        /// Set from the incoming item or service request in OnNavigatedToExecuteAsync and stamped
        /// onto items created by _AddNewMaterialCommandExecute. It stays null when only a scanned
        /// list was passed.
        /// </summary>
        private string _serviceRequestId;

        private bool _canEditMaterial;
        private bool _isEditMode;
        private bool _isScanningMode;
        private bool _isSerialNumberEnabled;
        private bool _isSerialNumberVisible;
        private bool _isExchangeSerialNumberVisible;

        private List<ConfigurationMaterial> _configurationMaterials;
        private ConfigurationMaterial _selectedConfigurationMaterial;
        private ServiceRequestItem _selectedArticle;
        /// <summary>
        /// Holds the volume being edited separately from Item so its validation rules can run. It
        /// is loaded from Item on each path into edit mode and written back in
        /// UpdateItemFromPropertiesAsync.
        /// </summary>
        private ValidatableObject<decimal?> _volume = new ValidatableObject<decimal?>();
        private ObservableCollectionExt<ServiceRequestItem> _scannedMaterials = new ObservableCollectionExt<ServiceRequestItem>();

        private DelegateCommand<string> _scanSerialNumberCommand;
        private DelegateCommand _selectMaterialCommand;
        private DelegateCommand _addNewMaterialCommand;

        public ArticleEditViewModel(BaseServices baseServices, IMaterialService materialService, ICodeScanService codeScanService, IServiceRequestService serviceRequestService) : base(baseServices)
        {
            _materialService = materialService ?? throw new ArgumentNullException(nameof(materialService));
            _codeScanService = codeScanService ?? throw new ArgumentNullException(nameof(codeScanService));
            _serviceRequestService = serviceRequestService ?? throw new ArgumentNullException(nameof(serviceRequestService));
        }

        public bool CanEditMaterial
        {
            get { return _canEditMaterial; }
            set { SetProperty(ref _canEditMaterial, value); }
        }

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set { SetProperty(ref _isEditMode, value); }
        }

        public bool IsScanningMode
        {
            get { return _isScanningMode; }
            set { SetProperty(ref _isScanningMode, value); }
        }

        public bool IsSerialNumberEnabled
        {
            get { return _isSerialNumberEnabled; }
            set { SetProperty(ref _isSerialNumberEnabled, value); }
        }

        public bool IsSerialNumberVisible
        {
            get { return _isSerialNumberVisible; }
            set { SetProperty(ref _isSerialNumberVisible, value); }
        }

        public bool IsExchangeSerialNumberVisible
        {
            get { return _isExchangeSerialNumberVisible; }
            set { SetProperty(ref _isExchangeSerialNumberVisible, value); }
        }

        public ValidatableObject<decimal?> Volume
        {
            get => _volume;
            set => SetProperty(ref _volume, value);
        }

        public List<ConfigurationMaterial> ConfigurationMaterials
        {
            get { return _configurationMaterials; }
            set { SetProperty(ref _configurationMaterials, value); }
        }

        public ConfigurationMaterial SelectedConfigurationMaterial
        {
            get => _selectedConfigurationMaterial;
            set => SetProperty(ref _selectedConfigurationMaterial, value);
        }

        public ObservableCollectionExt<ServiceRequestItem> ScannedMaterials
        {
            get => _scannedMaterials;
            set => SetProperty(ref _scannedMaterials, value);
        }

        public ServiceRequestItem SelectedArticle
        {
            get => _selectedArticle;
            set => SetProperty(ref _selectedArticle, value);
        }
        /// <summary>
        /// The string parameter chooses the scan purpose: "1" means install, and any other value
        /// means dismantle.
        /// </summary>
        public DelegateCommand<string> ScanSerialNumberCommand => _scanSerialNumberCommand ??= new DelegateCommand<string>(async(p) => await _ScanSerialNumberCommandExecute(p));
        /// <summary>
        /// The command can run only while an article is selected. ObservesProperty re-evaluates
        /// CanExecute whenever SelectedArticle changes, so the bound control enables and disables
        /// itself.
        /// </summary>
        public DelegateCommand SelectMaterialCommand => _selectMaterialCommand ??= new DelegateCommand(_SelectMaterialCommandExecute, () => SelectedArticle is not null).ObservesProperty(() => SelectedArticle);
        public DelegateCommand AddNewMaterialCommand => _addNewMaterialCommand ??= new DelegateCommand(async() => await _AddNewMaterialCommandExecute());

        void _SelectMaterialCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(ArticleEditViewModel) + " - Select material");
            // Moves from the scanned list to editing the chosen entry. Its stored volume is copied
            // into the validated Volume field so that the edit starts from the current value.
            Item = SelectedArticle;
            Volume.Value = Item.Volume;
            IsEditMode = true;
            IsScanningMode = false;
            CanEditMaterial = true;
        }

        async Task _ScanSerialNumberCommandExecute(string p)
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(ArticleEditViewModel) + " - Scan material");
            if (await _codeScanService.CanScanQrCodeAsync())
            {
               // For example, p "1" gives InstallSerialNumber, while "2" or null gives
               // DismantleSerialNumber. The scan page receives this action type in CodeScanParams.
               await NavigationService.NavigateToAsync<CodeScanParams>(ALTEVO.CALLAREL.Client.Navigation.NavigationConstants.CodeScanPage,
                    new CodeScanParams() { CodeScanActionType = p is "1" ? Interfaces.CodeScanActionType.InstallSerialNumber : Interfaces.CodeScanActionType.DismantleSerialNumber }, null, true);
            }
            else
            {
                // When the device cannot scan, the user gets a localized info message and no
                // navigation takes place.
                await ShowInfoAsync(Localizer.GetText("Msg_NotPossibleToScanCode"));
            }
        }

        async Task _AddNewMaterialCommandExecute()
        {
            // If no configuration material has been chosen, the command does nothing and the mode
            // flags stay unchanged.
            if (SelectedConfigurationMaterial is null)
            {
                return;
            }

            // The new item comes from the chosen configuration material and is linked to the
            // request through _serviceRequestId. Unlike the other entry paths, this one does not
            // load the item's volume into Volume.
            var serviceRequestItem = await _materialService.GetServiceRequestItemAsync(SelectedConfigurationMaterial);
            serviceRequestItem.ServiceRequestId = _serviceRequestId;
            Item = serviceRequestItem;
            CanEditMaterial = true;
            IsEditMode = true;
        }

        /// <summary>
        /// The parameters are checked in priority order: a single item opens it for editing, a
        /// service request offers configuration materials to add, and a list of scanned items
        /// enters scanning mode. If none of these is present, the page navigates back.
        /// </summary>
        protected async override Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            var serviceRequestItem = NavigationService.GetParameterValue<IServiceRequestItem>(parameters);
            if (serviceRequestItem is not null)
            {
                // The cast requires the passed IServiceRequestItem to be a ServiceRequestItem. Any
                // other implementation throws InvalidCastException.
                Item = (ServiceRequestItem)serviceRequestItem;
                _serviceRequestId = serviceRequestItem.ServiceRequestId;
                Volume.Value = Item.Volume;
                CanEditMaterial = true;
                IsEditMode = true;
            }
            else
            {
                var serviceRequest = NavigationService.GetParameterValue<IServiceRequest>(parameters);
                if (serviceRequest is not null)
                {
                    IsEditMode = false;
                    IsScanningMode = false;
                    // These materials fill the list that AddNewMaterialCommand draws from through
                    // SelectedConfigurationMaterial.
                    ConfigurationMaterials = await _materialService.GetConfigurationMaterials();
                    _serviceRequestId = serviceRequest.Id;
                }
                else
                {
                    List<ServiceRequestItem> serviceRequestItems = NavigationService.GetParameterValue<List<ServiceRequestItem>>(parameters);
                    // An empty list is treated like a missing one and leads to back navigation.
                    if (serviceRequestItems != null && serviceRequestItems.Any())
                    {
                        ScannedMaterials.Reset(serviceRequestItems);
                        IsScanningMode = true;
                        IsEditMode = false;
                    }
                    else
                    {
                        await NavigationService.NavigateBackAsync();
                    }
                }
            }
        }

        protected override void AddValidations()
        {
            // Volume.Validate in ValidateItemCommandExecuteAsync checks both rules, each with its
            // own localized message.
            Volume.Validations.Add(new IsInAzureRangeRule<decimal?> { ValidationMessage = Localizer.GetText("Vld_NumericValueOutOfRange") });
            Volume.Validations.Add(new IsNotNullOrEmptyRule<decimal?> { ValidationMessage = Localizer.GetText("Vld_VolumeMustBeFilled") });
        }

        protected override Task ValidateItemCommandExecuteAsync()
        {
            // Volume alone decides IsValid, and no other field of Item is checked here.
            IsValid = Volume.Validate();
            return Task.CompletedTask;
        }

        /// <summary>
        /// There is nothing to load because each entry path copies Item.Volume into Volume itself.
        /// </summary>
        protected override Task LoadItemToPropertiesAsync()
        {
            return Task.CompletedTask;
        }

        protected override Task UpdateItemFromPropertiesAsync()
        {
            // Copies the edited volume onto Item, the object that SaveItemAsync passes to the
            // upsert.
            Item.Volume = Volume.Value;
            return Task.CompletedTask;
        }

        protected async override Task<bool> SaveItemAsync()
        {
            // The busy indicator covers only the upsert call. The result message appears after the
            // indicator is cleared, and the result's IsSuccess becomes the return value.
            SetIsBusy(Localizer.GetText("Bsy_Saving"));
            var saveResult = await _serviceRequestService.UpsertServiceRequestItemAsync(Item);
            SetIsNotBusy();
            await ShowResultAsync(saveResult);
            return saveResult.IsSuccess;
        }

        public override void Destroy()
        {
            // Clearing the lazily built commands drops their delegates, which capture this
            // instance. If the getters are read again, ??= creates fresh commands.
            _scanSerialNumberCommand = null;
            _selectMaterialCommand = null;
            _addNewMaterialCommand = null;
            base.Destroy();
        }
    }
}
