/*
 * Edits or creates a service code entry that belongs to a task. OnNavigatedToExecuteAsync takes
 * one of three paths: reload an item that has an id, use a passed item that has none, or build a
 * new item from a passed IMyTask. Editing is allowed only for items without an id. While the page
 * is visible, changing the service code type reloads the codes of that type, reselects the one
 * matching the item and revalidates. Validation only requires a selected code, and saving creates
 * a new service code item for the task from that code.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.DataSource.Extensions;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ServiceCodeEditViewModel : BaseEditViewModel<ServiceCodeItem>
    {
        private Lazy<IServiceCodeService> _serviceCodeService;
        /// <summary>
        /// Set only on the create path, by the assignment inside the navigation condition;
        /// SaveItemAsync reads its Id.
        /// </summary>
        private IMyTask _myTask;

        private bool _canEdit;
        private IndmServiceCodeType _selectedServiceCodeType;
        private string _selectedServiceCodeTypeDisplayValue;
        private ServiceCode _selectedServiceCode;
        private string _selectedServiceCodeValidationMessage;
        private ObservableCollectionExt<ServiceCode> _serviceCodes = new ObservableCollectionExt<ServiceCode>();

        public ServiceCodeEditViewModel(BaseServices baseServices, Lazy<IServiceCodeService> serviceCodeService) : base(baseServices)
        {
            Ensure.NotNull(serviceCodeService);
            _serviceCodeService = serviceCodeService;
        }

        public bool CanEdit
        {
            get => _canEdit;
            set => SetProperty(ref _canEdit, value);
        }

        public IndmServiceCodeType SelectedServiceCodeType
        {
            get => _selectedServiceCodeType;
            // Refreshes the display text on every assignment, even when the value is unchanged.
            set
            {
                SetProperty(ref _selectedServiceCodeType, value);
                SelectedServiceCodeTypeDisplayValue = Localizer.GetText(_selectedServiceCodeType.GetDescription());
            }
        }

        public string SelectedServiceCodeTypeDisplayValue
        {
            get => _selectedServiceCodeTypeDisplayValue;
            set => SetProperty(ref _selectedServiceCodeTypeDisplayValue, value);
        }

        /// <summary>
        /// Recomputed on each read: all enum values, ordered by the position the service code
        /// service gives each type.
        /// </summary>
        public List<IndmServiceCodeType> ServiceCodeTypes => Enum.GetValues(typeof(IndmServiceCodeType)).ToList<IndmServiceCodeType>().ToList().OrderBy(x => _serviceCodeService.Value.GetServiceCodeTypeOrder(x)).ToList();

        public ServiceCode SelectedServiceCode
        {
            get => _selectedServiceCode;
            // Prism calls the callback only when the value actually changes, so setting the same
            // code again does not revalidate.
            set => SetProperty(ref _selectedServiceCode, value, () => ValidateItemCommand.Execute());
        }

        public ObservableCollectionExt<ServiceCode> ServiceCodes
        {
            get => _serviceCodes;
            set => SetProperty(ref _serviceCodes, value);
        }

        public string SelectedServiceCodeValidationMessage
        {
            get { return _selectedServiceCodeValidationMessage; }
            set { SetProperty(ref _selectedServiceCodeValidationMessage, value); }
        }

        /// <summary>
        /// Registered while the page is visible only; a change of type reloads the matching codes.
        /// Being async void, any exception from the reload is caught and reported here.
        /// </summary>
        private async void ServiceCodeEditViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(SelectedServiceCodeType):
                        await _LoadServiceCodes();
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load of service codes failed.", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText("Err_DataLoadFailed"));
            }
        }

        private async Task _LoadServiceCodeItem(string serviceCodeItemId)
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            try
            {
                // On failure Item keeps its previous value and the error is shown.
                Item = await _serviceCodeService.Value.GetServiceCodeItem(serviceCodeItemId);
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load of working time failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_DataLoadFailed"));
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Without a task no item is created, so Item stays unset.
        /// </summary>
        private void _InitNewServiceCodeItem()
        {
            if (_myTask == null)
                return;

            Item = new ServiceCodeItem
            {
                ResourceAllocationId = _myTask.Id
            };
        }

        /// <summary>
        /// Item must be set, because its ServiceCode is read to find the matching code. For
        /// example, codes with GedmLocalId 3, 1 and 2 are listed as 1, 2, 3, and an item holding
        /// code 2 gets that entry selected. If there is no match, the selection becomes null and
        /// validation fails.
        /// </summary>
        private async Task _LoadServiceCodes()
        {
            var serviceCodes = await _serviceCodeService.Value.GetServiceCodes(SelectedServiceCodeType);

            if (ServiceCodes == null)
                ServiceCodes = new ObservableCollectionExt<ServiceCode>();
            ServiceCodes.Reset(serviceCodes.OrderBy(x => x.GedmLocalId).ToList());

            var serviceCode = ServiceCodes.FirstOrDefault(x => x.GedmLocalId == Item.ServiceCode?.GedmLocalId);
            SelectedServiceCode = serviceCode;

            // Validates explicitly because the SelectedServiceCode setter skips its callback when
            // the value is unchanged.
            ValidateItemCommand.Execute();
        }


        protected override async Task LoadItemToPropertiesAsync()
        {
            await _LoadServiceCodes();
        }

        protected override Task UpdateItemFromPropertiesAsync()
        {
            Item.ServiceCode = SelectedServiceCode;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always creates a new entry from the task id and the selected code; the edited Item
        /// itself is not passed.
        /// </summary>
        protected override async Task<bool> SaveItemAsync()
        {
            return await SaveItemSafe(_serviceCodeService.Value.CreateServiceCodeItem(_myTask.Id, SelectedServiceCode));
        }

        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            var i = NavigationService.GetParameterValue<ServiceCodeItem>(parameters);

            if (i != null)
            {
                // An item with an id is reloaded from the service; one without an id is used as
                // passed.
                if (!i.Id.IsNullOrEmpty())
                {
                    await _LoadServiceCodeItem(i.Id);
                }
                else
                {
                    Item = i;
                }
            }
            else if ((_myTask = NavigationService.GetParameterValue<IMyTask>(parameters)) != null)
            {
                _InitNewServiceCodeItem();
            }
            else
            {
                await HandleBadNavigationParamsAsync();
            }

            // Only new items, those without an id, can be edited; existing entries are read-only.
            CanEdit = Item != null && Item.Id.IsNullOrEmpty();

            if (Item?.ServiceCode != null)
            {
                // Triggers the PropertyChanged handler, which loads the codes of this type, but
                // only while OnAppearing has attached it.
                SelectedServiceCodeType = Item.ServiceCode.IndmServiceCodeType;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // The handler is attached only while the page is visible and removed in
            // OnDisappearing, so type changes made while hidden do not reload codes.
            PropertyChanged += ServiceCodeEditViewModel_PropertyChanged;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            PropertyChanged -= ServiceCodeEditViewModel_PropertyChanged;
        }
        /// <summary>
        /// Sets both the message shown for the code field and IsValid; a null selection gives the
        /// localized prompt and marks the item invalid.
        /// </summary>
        protected override Task ValidateItemCommandExecuteAsync()
        {
            if (SelectedServiceCode == null)
            {
                SelectedServiceCodeValidationMessage = Localizer.GetText("Msg_SelectServiceCode");
                IsValid = false;
                return Task.CompletedTask;
            }

            SelectedServiceCodeValidationMessage = null;
            IsValid = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// No rule-based validations are registered; ValidateItemCommandExecuteAsync does all the
        /// checking.
        /// </summary>
        protected override void AddValidations()
        {
        }
    }
}
