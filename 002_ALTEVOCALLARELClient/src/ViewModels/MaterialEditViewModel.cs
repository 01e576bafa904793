/*
 * View model for a page that edits, adds or picks a material booked against a task, including
 * warehouse, batch, serial numbers and volume. Navigation parameters pick the mode: edit an
 * existing material, add one from the task's planned configuration materials, choose from scanned
 * materials, or take back a scanned code. LoadAvailableVolumeAsync groups the service's
 * allocations into warehouse and batch lists. The two update methods rebuild those lists when the
 * user changes one selection, and the _isUpdating flag stops them from running again while
 * selections are set in code. Validation rules are rebuilt on each check from the current flags
 * and list sizes, and SaveItemAsync asks for confirmations before it deletes or upserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Styles;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Range = ALTEVO.CALLAREL.Client.Validations.Range;
using MenuItem = ALTEVO.CALLAREL.Client.Models.MenuItem;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class MaterialEditViewModel : BaseEditViewModel<Material>
    {
        #region Services

        /// <summary>
        /// Lazy wrappers, so each service is created only on the first access to .Value, not when
        /// the view model is built.
        /// </summary>
        private readonly Lazy<IMaterialService> _materialService;
        private readonly Lazy<ICodeScanService> _codeScanService;

        #endregion

        #region Private Fields

        /// <summary>
        /// The task the material belongs to. It is passed to every allocation and serial-number
        /// query, and AddNewMaterialContinue reads its members directly, so it must be set before a
        /// new material is added.
        /// </summary>
        private IMyTask _myTask;
        /// <summary>
        /// Re-entrancy guard. While it is true, _UpdateBatchNumberCommandExecute,
        /// _UpdateWarehouseCommandExecute and _UpdateSerialNumber return at once, so selections
        /// written in code do not start another rebuild.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Set when the menu popup opens and cleared by OnNavigatedTo on return, which then skips
        /// the base reload.
        /// </summary>
        private bool _isMenuOpen;
        private readonly OnPlatform<string> _fontMaterialFamily;
        /// <summary>
        /// Holds the OnEditLeave value that was in force before the menu popup opened, so
        /// OnNavigatedTo can put it back.
        /// </summary>
        private OnEditLeaveBehaviour _currentOnEditLeave;

        #endregion

        public MaterialEditViewModel(BaseServices baseServices,
            Lazy<IMaterialService> materialService,
            Lazy<ICodeScanService> codeScanService,
            IMyTaskSettings myTaskSettings,
            IMyTaskService myTaskService) : base(baseServices)
        {
            // The services are checked here, but their Lazy values are not resolved until they are
            // first used.
            Ensure.NotNull(myTaskSettings);
            Ensure.NotNull(materialService);
            Ensure.NotNull(codeScanService);

            _myTaskSettings = myTaskSettings;
            _materialService = materialService;
            _codeScanService = codeScanService;
            // Font family for the menu icon glyph in _GetMenu; it is read once from the style
            // resources.
            _fontMaterialFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontMaterial");
            // The view model starts busy; OnNavigatedToExecuteAsync clears the busy state in its
            // finally block after loading.
            SetIsBusy("");

            _myTaskService = Ensure.NotNull(myTaskService, nameof(myTaskService));
        }

        #region Commands

        /// <summary>
        /// The string argument picks the scan purpose: "1" means install, and any other value means
        /// dismantle.
        /// </summary>
        public DelegateCommand<string> ScanSerialNumberCommand => _scanSerialNumberCommand ??=
            new DelegateCommand<string>(async p => await _ScanSerialNumberExecute(p));
        private DelegateCommand<string> _scanSerialNumberCommand;

        /// <summary>
        /// Enabled only while a scanned material is selected; ObservesProperty re-evaluates this
        /// when SelectedMaterial changes.
        /// </summary>
        public DelegateCommand SelectMaterialCommand => _selectMaterialCommand ??=
            new DelegateCommand(async () => await _SelectMaterialCommandExecute(), () => SelectedMaterial != null)
                .ObservesProperty(() => SelectedMaterial);
        private DelegateCommand _selectMaterialCommand;

        /// <summary>
        /// Disabled while busy, so a second add cannot start while an add is loading.
        /// </summary>
        public DelegateCommand AddNewMaterialCommand => _addNewMaterialCommand ??=
            new DelegateCommand(async () => await _AddNewMaterialCommandExecute(), () => !IsBusy).ObservesProperty(() => IsBusy);
        private DelegateCommand _addNewMaterialCommand;

        public DelegateCommand PlacementChangedCommand => _placementChangedCommand ??=
            new DelegateCommand(_PlacementChangedCommandExecute);

        private DelegateCommand _placementChangedCommand;

        public DelegateCommand SynchronizeMaterialAllocationsCommand => _synchronizeMaterialAllocationsCommand ??=
            new DelegateCommand(async () => await _SynchronizeMaterialAllocationsCommandExecute());

        private DelegateCommand _synchronizeMaterialAllocationsCommand;

        /// <summary>
        /// The Add and Edit variants run the same update but are gated on IsEditMode in opposite
        /// ways, so a view can bind both and only the one for the current mode does anything.
        /// </summary>
        public DelegateCommand UpdateWarehouseCommandAdd => _updateWarehouseCommandAdd ??=
            new DelegateCommand(async () =>
            {
                if (IsEditMode)
                {
                    return;
                }

                await _UpdateWarehouseCommandExecute();
            });

        private DelegateCommand _updateWarehouseCommandAdd;

        public DelegateCommand UpdateWarehouseCommandEdit => _updateWarehouseCommandEdit ??=
            new DelegateCommand(async () =>
            {
                if (!IsEditMode)
                {
                    return;
                }

                await _UpdateWarehouseCommandExecute();
            });

        private DelegateCommand _updateWarehouseCommandEdit;

        public DelegateCommand UpdateBatchNumberCommandAdd => _updateBatchNumberCommandAdd ??=
            new DelegateCommand(async () =>
            {
                if (IsEditMode)
                {
                    return;
                }

                await _UpdateBatchNumberCommandExecute();
            });

        private DelegateCommand _updateBatchNumberCommandAdd;

        public DelegateCommand UpdateBatchNumberCommandEdit => _updateBatchNumberCommandEdit ??=
            new DelegateCommand(async () =>
            {
                if (!IsEditMode)
                {
                    return;
                }

                await _UpdateBatchNumberCommandExecute();
            });
        private DelegateCommand _updateBatchNumberCommandEdit;

        public DelegateCommand OpenMenuCommand => _openMenuCommand ??=
            new DelegateCommand(async () => await _OpenMenuExecute());

        private DelegateCommand _openMenuCommand;

        /// <summary>
        /// The menu items are built before navigation, because the popup receives them as
        /// parameters.
        /// </summary>
        private async Task _OpenMenuExecute()
        {
            var navigationParams = new MenuParams { MenuItems = _GetMenu() };
            _isMenuOpen = true;
            // The current leave behaviour is stored and changes are ignored while the popup covers
            // the page. OnNavigatedTo restores the stored value on return.
            _currentOnEditLeave = OnEditLeave;
            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
            await NavigationService.NavigateToAsync(NavigationConstants.MenuPopupView, navigationParams);
        }

        private List<MenuItem> _GetMenu()
        {
            return new List<MenuItem>
            {
                new()
                {
                    Id = "1",
                    Title = Localizer.GetText("Btn_SyncMaterialAllocations"),
                    IconFont = "\ue627",
                    IconFontFamily = _fontMaterialFamily,
                    Command = SynchronizeMaterialAllocationsCommand
                }
            };
        }

        /// <summary>
        /// Re-reads configuration materials for the task with the second argument set to true, then
        /// restores the previous selection in the refreshed list. If nothing was selected, it
        /// reloads the allocations of the material being edited instead.
        /// </summary>
        private async Task _SynchronizeMaterialAllocationsCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            // Inconsistent-data events are subscribed only for the duration of this fetch, so a
            // warning is shown if the load reports inconsistent data.
            var token =
                EventAggr.GetEvent<Client.DataAccess.InconsistentDataEvent>().Subscribe(_HandleInconsistentDataEvent);
            var configurationMaterials = await _materialService.Value.GetConfigurationMaterials(_myTask, true);
            EventAggr.GetEvent<Client.DataAccess.InconsistentDataEvent>().Unsubscribe(token);

            SetIsNotBusy();

            // The old selection is captured before the list is replaced. The refreshed list holds
            // new objects, so the selection is looked up again by GedmLocalId and becomes null if
            // that id is gone.
            var previousConfigurationMaterial = SelectedConfigurationMaterial;
            ConfigurationMaterials = configurationMaterials;

            if (previousConfigurationMaterial is { } selectedMaterial)
            {
                var newSelectedConfigurationMaterial =
                    configurationMaterials.FirstOrDefault(x => x.GedmLocalId == selectedMaterial.GedmLocalId);
                SelectedConfigurationMaterial = newSelectedConfigurationMaterial;
            }
            else if (Item?.IndmMaterial is { } material)
            {
                try
                {
                    await LoadAvailableVolumeAsync(Item.IndmMaterial);
                }
                catch (InconsistentDataException e)
                {
                    await _HandleInconsistentDataEventAsync();
                    Logger.Log(AnalyticsName.DataInconsistency, "Error getting available volume for material", e, LogPriority.High);
                }
            }
        }

        /// <summary>
        /// Event-aggregator callbacks return void, so this wrapper starts the async warning without
        /// awaiting it.
        /// </summary>
        private async void _HandleInconsistentDataEvent()
        {
            await _HandleInconsistentDataEventAsync();
        }

        /// <summary>
        /// Runs after the batch selection changes. It rebuilds the warehouses that hold the chosen
        /// batch, reloads serial numbers for the narrowed choice, then rebuilds the batches held in
        /// the chosen warehouse. Example: allocations A/x batch B1 vol 2, A/x B2 vol 3, C/y B1 vol
        /// 4, with batch B1 selected, give warehouses A/x=2 and C/y=4.
        /// </summary>
        private async Task _UpdateBatchNumberCommandExecute()
        {
            if (_isUpdating)
            {
                return;
            }

            // The existing item's material id is used first; in add mode, where Item may be null,
            // the selected planned material's id is used.
            var materialId = Item?.IndmMaterialId ?? SelectedConfigurationMaterial?.Id;

            if (materialId.IsNullOrWhiteSpace())
                return;

            _isUpdating = true;

            // The current selections are captured before the lists are rebuilt, because the
            // rebuilt lists hold new info objects and the selections must be matched again by
            // value.
            var warehouse = SelectedWarehouse.Value;
            var batch = SelectedBatch.Value;

            // The batch list is emptied while the allocation query runs.
            Batches.Clear();

            var availableMaterial = await _materialService.Value.GetAvailableVolume(materialId, _myTask);
            var allocations = availableMaterial.Successes.OfType<MaterialAllocationSuccess>().ToList();

            if (batch != null)
            {
                allocations = allocations.Where(x => x.BatchNumber == batch.Number).ToList();
            }

            var warehouseList = new List<WareHouseInfo>();

            // Allocations are grouped by warehouse and then by warehouse detail. The volumes in
            // each pair are summed, and the unit is taken from the first allocation in the pair.
            foreach (var group in allocations.OrderBy(x => x.Warehouse).GroupBy(x => x.Warehouse))
            {
                foreach (var subGroup in group.OrderBy(x => x.WarehouseDetail).GroupBy(x => x.WarehouseDetail))
                {
                    var volume = subGroup.Sum(x => x.Volume);
                    var volumeUnit = subGroup.FirstOrDefault()?.VolumeUnit;

                    var info = new WareHouseInfo(group.Key, subGroup.Key, volume, volumeUnit);

                    warehouseList.Add(info);
                }
            }

            _isUpdating = true;

            // Reset the warehouse selection
            if (warehouse is not null)
            {
                // The selection is cleared before the list is replaced, and then set to the new
                // entry with the same name and detail. If the batch is not stored there, the
                // selection becomes null.
                SelectedWarehouse.Value = null;
                Warehouses.Reset(warehouseList);

                var updatedWarehouse =
                    Warehouses.FirstOrDefault(x => x.Name == warehouse.Name && x.Detail == warehouse.Detail);
                SelectedWarehouse.Value = updatedWarehouse;
            }
            else
            {
                Warehouses.Reset(warehouseList);

                // With no earlier warehouse selection, a single possible warehouse is selected
                // automatically.
                if (warehouseList.Count == 1)
                {
                    SelectedWarehouse.Value = warehouseList.First();
                }
            }

            // Serial numbers are filtered by the warehouse and batch now selected; null filters
            // are passed when nothing is selected.
            var serialNumbers = await _materialService.Value.GetSerialNumbers(materialId, _myTask,
                SelectedWarehouse.Value?.Name, SelectedWarehouse.Value?.Detail, SelectedBatch.Value?.Number);
            SerialNumbers.Reset(serialNumbers);

            // Refresh the batch information based on the selected warehouse to reflect the correct volume if warehouse was selected manually by user
            if (SelectedWarehouse.Value is not null)
            {
                allocations = allocations.Where(x =>
                        x.Warehouse == SelectedWarehouse.Value.Name &&
                        x.WarehouseDetail == SelectedWarehouse.Value.Detail)
                    .ToList();
            }

            var batchList = new List<BatchNumberInfo>();

            // One BatchNumberInfo is made per batch number, holding the summed volume of the
            // remaining allocations.
            foreach (var group in allocations.OrderBy(x => x.BatchNumber).GroupBy(x => x.BatchNumber))
            {
                var volume = group.Sum(x => x.Volume);
                var volumeUnit = group.FirstOrDefault()?.VolumeUnit;

                var info = new BatchNumberInfo(group.Key, volume, volumeUnit);

                batchList.Add(info);
            }

            // Reset the batch selection
            if (batch is not null)
            {
                SelectedBatch.Value = null;
                Batches.Reset(batchList);

                var updatedBatch = Batches.FirstOrDefault(x => x.Number == batch.Number);
                SelectedBatch.Value = updatedBatch;
            }
            else
            {
                Batches.Reset(batchList);
            }

            _isUpdating = false;

            if (Item?.IndmMaterial is { } cfg)
            {
                // The available volume prefers the selected batch's volume, then the selected
                // warehouse's volume, then the sum over all listed warehouses. Example: no batch
                // and warehouse A/x with 5 gives 5.
                cfg.AvailableVolume = SelectedBatch.Value?.Volume is { } min1
                    ? min1
                    : SelectedWarehouse.Value?.Volume is { } min2
                        ? min2
                        : Warehouses.Select(x => x.Volume).Sum() is { } min3
                            ? min3
                            : 0;
            }

            // Validation runs again because the warehouse and batch rules depend on whether the
            // lists are empty.
            ValidateItemCommand.Execute();
            RaisePropertyChanged(nameof(VolumeInStock));

            _isUpdating = false;
        }

        /// <summary>
        /// Runs after the warehouse selection changes. It reloads serial numbers for that warehouse
        /// with no batch filter, then narrows the allocations to the warehouse. If a batch is also
        /// selected, the warehouse list is rebuilt from the allocations left after filtering by
        /// that batch.
        /// </summary>
        private async Task _UpdateWarehouseCommandExecute()
        {
            if (_isUpdating)
            {
                return;
            }

            var materialId = Item?.IndmMaterialId ?? SelectedConfigurationMaterial?.Id;

            if (materialId.IsNullOrWhiteSpace())
                return;

            _isUpdating = true;

            var serialNumbers = await _materialService.Value.GetSerialNumbers(materialId, _myTask,
                SelectedWarehouse.Value?.Name, SelectedWarehouse.Value?.Detail, null);
            SerialNumbers.Reset(serialNumbers);

            var availableMaterial = await _materialService.Value.GetAvailableVolume(materialId, _myTask);

            // The lists are rebuilt only when the volume query succeeds; otherwise the current
            // lists stay and only the available volume is recalculated.
            if (availableMaterial.IsSuccess)
            {
                var allocations = availableMaterial.Successes.OfType<MaterialAllocationSuccess>().ToList();

                var warehouse = SelectedWarehouse.Value;

                if (warehouse is not null)
                {
                    allocations = allocations.Where(x =>
                            x.Warehouse == warehouse.Name && x.WarehouseDetail == warehouse.Detail)
                        .ToList();
                }

                // With a batch selected, the warehouses are rebuilt from the allocations in the
                // selected warehouse that hold this batch, and the warehouse selection is matched
                // again by name and detail.
                if (SelectedBatch.Value is not null)
                {
                    allocations = allocations.Where(x => x.BatchNumber == SelectedBatch.Value?.Number).ToList();

                    var warehouseList = new List<WareHouseInfo>();

                    foreach (var group in allocations.OrderBy(x => x.Warehouse).GroupBy(x => x.Warehouse))
                    {
                        foreach (var g in group.OrderBy(x => x.WarehouseDetail).GroupBy(x => x.WarehouseDetail))
                        {
                            var volume = g.Sum(x => x.Volume);
                            var volumeUnit = g.FirstOrDefault()?.VolumeUnit;

                            var info = new WareHouseInfo(group.Key, g.Key, volume, volumeUnit);

                            warehouseList.Add(info);
                        }
                    }

                    Warehouses.Reset(warehouseList);

                    if (warehouse is not null)
                    {
                        var warehouseCopy =
                            warehouseList.FirstOrDefault(
                                x => x.Name == warehouse.Name && x.Detail == warehouse.Detail);
                        SelectedWarehouse.Value = warehouseCopy;
                    }
                }

                var batchList = new List<BatchNumberInfo>();

                foreach (var group in allocations.OrderBy(x => x.BatchNumber).GroupBy(x => x.BatchNumber))
                {
                    var volume = group.Sum(x => x.Volume);

                    var volumeUnit = group.FirstOrDefault()?.VolumeUnit;

                    var info = new BatchNumberInfo(group.Key, volume, volumeUnit);

                    batchList.Add(info);
                }

                // A selected batch narrows the batch list to that batch number. Example: batches
                // B1 and B2 with B2 selected leave only B2, which is selected again through its
                // new object.
                if (SelectedBatch.Value is not null)
                {
                    var number = SelectedBatch.Value.Number;

                    batchList = batchList.Where(x => x.Number == number).ToList();

                    SelectedBatch.Value = null;
                    Batches.Reset(batchList);

                    var batchCopy = batchList.FirstOrDefault(x => x.Number == number);
                    SelectedBatch.Value = batchCopy;
                }
                else
                {
                    Batches.Reset(batchList);
                }
            }

            if (Item?.IndmMaterial is { } cfg)
            {
                // The precedence is the reverse of the batch update: the selected warehouse's
                // volume comes first, then the batch's volume, then the sum over all warehouses.
                cfg.AvailableVolume = SelectedWarehouse.Value?.Volume is { } min1
                    ? min1
                    : SelectedBatch.Value?.Volume is { } min2
                        ? min2
                        : Warehouses.Select(x => x.Volume).Sum() is { } min3
                            ? min3
                            : 0;
            }

            ValidateItemCommand.Execute();
            RaisePropertyChanged(nameof(VolumeInStock));

            _isUpdating = false;
        }

        /// <summary>
        /// Makes the scanned material chosen from the list the edited item and switches the page
        /// from scanning mode to edit mode.
        /// </summary>
        private async Task _SelectMaterialCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(MaterialEditViewModel)} - Select material");

            Item = SelectedMaterial;
            CanEditMaterial = true;
            // Item is not null here, because the command can run only when SelectedMaterial is
            // set. Its material's allocations are loaded before the volume and flags are applied.
            await LoadAvailableVolumeAsync(Item.IndmMaterial);
            Volume.Value = Item.Volume;

            IsEditMode = true;
            IsScanningMode = false;

            CanEditMaterial = true;

            // The placement flags are recalculated before validation, because AddValidations reads
            // the visibility flags that this step sets.
            PlacementChangedCommand.Execute();
            ValidateItemCommand.Execute();
        }

        private async Task _ScanSerialNumberExecute(string p)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(MaterialEditViewModel)} - Scan serial number");

            // When scanning is possible, it opens the scan page. The scanned code comes back
            // through the CodeScanParams branch of OnNavigatedToExecuteAsync.
            if (await _codeScanService.Value.CanScanQrCodeAsync())
            {
                var parameters = new CodeScanParams
                {
                    CodeScanActionType = p == "1"
                        ? CodeScanActionType.InstallSerialNumber
                        : CodeScanActionType.DismantleSerialNumber
                };

                // Changes are ignored when leaving for the scan page, so the edit in progress is
                // not treated as abandoned.
                OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                await NavigationService.NavigateToAsync(NavigationConstants.CodeScanPage, parameters);
            }
            else
            {
                await ShowInfoAsync(Localizer.GetText("Msg_NotPossibleToScanCode"));
            }
        }

        /// <summary>
        /// Starts adding the planned material selected in the list. If the material needs serial
        /// numbers and none is fixed yet, or if warehouses or batches are still to be chosen, it
        /// stops so the user can choose. Otherwise it creates the material directly through
        /// AddNewMaterialContinue.
        /// </summary>
        private async Task _AddNewMaterialCommandExecute()
        {
            // With no planned material selected, all selection fields and the continue button are
            // hidden, and nothing is loaded.
            if (SelectedConfigurationMaterial is not { } item)
            {
                IsSerialNumberEnabled = false;
                IsContinueButtonVisible = false;
                IsWarehousesVisible = false;
                IsBatchNumberVisible = false;
                IsSerialNumberVisible = false;
                return;
            }

            SetIsBusy("");

            CanEditMaterial = true;

            if (item.IndmIsSerialNoRequired)
            {
                IsSerialNumberEnabled = true;

                await LoadAvailableVolumeAsync(item);

                // No serial number is fixed, so every serial number available in the selected
                // warehouse is offered and the user continues by hand.
                if (item.SerialNumber.IsNullOrWhiteSpace())
                {
                    // Fill serial numbers of all available material to serial number selection
                    var serialNumbers = await _materialService.Value.GetSerialNumbers(item.Id, _myTask,
                        SelectedWarehouse.Value?.Name, SelectedWarehouse.Value?.Detail);
                    SerialNumbers.Reset(serialNumbers);

                    IsContinueButtonVisible = true;
                }
                else
                {
                    // The planned material's own warehouse and batch are preselected with the
                    // guard set, so the update methods do not rebuild the lists meanwhile.
                    _isUpdating = true;

                    SelectedWarehouse.Value =
                        Warehouses.FirstOrDefault(x => x.Name == item.Warehouse && x.Detail == item.WarehouseDetail);

                    SelectedBatch.Value = Batches.FirstOrDefault(x => x.Number == item.BatchNumber);

                    _isUpdating = false;

                    await AddNewMaterialContinue(item);
                }
            }
            else
            {
                await LoadAvailableVolumeAsync(item);

                // If continue button is visible -> there are other warehouses or batches which need to be selected by technician as well
                if (IsContinueButtonVisible)
                {
                    _updateWarehouseCommandAdd.Execute();
                }
                else
                {
                    await AddNewMaterialContinue(item);
                }
            }

            SetIsNotBusy();
        }

        /// <summary>
        /// Recalculates which serial-number fields apply, from the material's serial requirement,
        /// the current volume and the installed, replaced or dismantled flags, then validates
        /// again.
        /// </summary>
        private void _PlacementChangedCommandExecute()
        {
            // Serial-numbered items are handled one piece at a time. Replacement and serial entry
            // are enabled only when the volume is empty or exactly 1; a volume of 2 disables both.
            int cm = 1;
            IsReplacementEnabled = Item?.IndmMaterial?.IndmIsSerialNoRequired == true &&
                                   (Volume.Value == null || Volume.Value == cm);

            IsSerialNumberEnabled = Item?.IndmMaterial?.IndmIsSerialNoRequired == true &&
                                    (Volume.Value == null || Volume.Value == cm);

            // The installed serial is shown for installed or replaced items, and the removed
            // (exchange) serial for dismantled or replaced items. A replaced item shows both.
            IsSerialNumberVisible = Item?.IsInstalled == true || Item?.IsReplaced == true;
            IsExchangeSerialNumberVisible = Item?.IsDismantled == true || Item?.IsReplaced == true;

            ValidateItemCommand.Execute();
        }

        /// <summary>
        /// For a planned material that already carries a serial number, finds the allocation that
        /// holds that serial. It then fills in whichever of warehouse and batch is still empty from
        /// that allocation and leaves any existing choice as it is.
        /// </summary>
        private async Task _UpdateSerialNumber(ConfigurationMaterial item)
        {
            if (_isUpdating)
            {
                return;
            }

            var materialId = item?.Id ?? SelectedConfigurationMaterial?.Id;

            if (materialId.IsNullOrWhiteSpace())
            {
                return;
            }

            _isUpdating = true;

            var availableMaterial = await _materialService.Value.GetAvailableVolume(materialId, _myTask);
            var allocations = availableMaterial.Successes.OfType<MaterialAllocationSuccess>().ToList();

            // Refresh the batch information based on the selected planned material
            if (item is not null && !item.SerialNumber.IsNullOrWhiteSpace())
            {
                // A serial number is expected in only one allocation. More than one match is
                // logged, and the first match is used.
                allocations = allocations.Where(x => x.SerialNumbers.Contains(item.SerialNumber)).ToList();

                if (allocations.Count > 1)
                {
                    Logger.Log(AnalyticsName.DataInconsistency,
                        $"Material {item.Name} with serial number {item.SerialNumber} is allocated in more than one material allocations.");
                }

                var allocation = allocations.FirstOrDefault();

                if (allocation is not null)
                {
                    if (SelectedWarehouse.Value is null)
                    {
                        // Only entries already in the Warehouses and Batches lists can be selected
                        // here, so LoadAvailableVolumeAsync must have filled them first.
                        SelectedWarehouse.Value = Warehouses.FirstOrDefault(x =>
                            x.Name == allocation.Warehouse && x.Detail == allocation.WarehouseDetail);
                    }

                    if (SelectedBatch.Value is null)
                    {
                        SelectedBatch.Value = Batches.FirstOrDefault(x => x.Number == allocation.BatchNumber);
                    }
                }
            }

            RaisePropertyChanged(nameof(VolumeInStock));

            _isUpdating = false;
        }

        private async Task _HandleInconsistentDataEventAsync()
        {
            await ShowWarningAsync(Localizer.GetText("Msg_InconsistentData"));
        }

        #endregion

        #region Public Properties

        public bool IsDataLoaded
        {
            get => _isDataLoaded;
            set => SetProperty(ref _isDataLoaded, value);
        }

        /// <summary>
        /// CanChangeIsBillableFlag is derived from this value, so its change is raised as well.
        /// </summary>
        public bool CanEditMaterial
        {
            get => _canEditMaterial;
            set
            {
                SetProperty(ref _canEditMaterial, value);
                RaisePropertyChanged(nameof(CanChangeIsBillableFlag));
            }
        }

        /// <summary>
        /// Every assignment also marks data as loaded, even when edit mode is switched off.
        /// </summary>
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                SetProperty(ref _isEditMode, value);
                IsDataLoaded = true;
            }
        }

        public bool IsScanningMode
        {
            get => _isScanningMode;
            set
            {
                SetProperty(ref _isScanningMode, value);
                IsDataLoaded = true;
            }
        }

        public bool IsSerialNumberEnabled
        {
            get => _isSerialNumberEnabled;
            set => SetProperty(ref _isSerialNumberEnabled, value);
        }

        public bool IsReplacementEnabled
        {
            get => _isReplacementEnabled;
            set => SetProperty(ref _isReplacementEnabled, value);
        }

        public bool IsSerialNumberVisible
        {
            get => _isSerialNumberVisible;
            set => SetProperty(ref _isSerialNumberVisible, value);
        }

        public bool IsExchangeSerialNumberVisible
        {
            get => _isExchangeSerialNumberVisible;
            set => SetProperty(ref _isExchangeSerialNumberVisible, value);
        }

        /// <summary>
        /// Replacing the whole Volume object re-runs the placement logic. Changes to Volume.Value
        /// do not go through this setter.
        /// </summary>
        public ValidatableObject<decimal?> Volume
        {
            get => _volume;
            set
            {
                if (SetProperty(ref _volume, value))
                {
                    PlacementChangedCommand.Execute();
                }
            }
        }

        public string StringVolume
        {
            get => _stringVolume;
            set
            {
                // The callback runs only when the text actually changes. The text is parsed with
                // the localizer's culture, so separators follow the user's language; text that
                // cannot be parsed sets Volume.Value to null.
                SetProperty(ref _stringVolume, value, () =>
                {
                    if (value is null)
                    {
                        Volume.Value = null;
                        return;
                    }

                    var volume = decimal.TryParse(value, NumberStyles.Any, Localizer.CurrentCulture, out var vol)
                        ? vol
                        : (decimal?)null;

                    // Volume.Value is written only when the parsed number differs, so that
                    // matching values do not produce an extra change.
                    if (Volume.Value != volume)
                    {
                        Volume.Value = volume;
                    }
                });
            }
        }

        public ObservableCollectionExt<string> SerialNumbers
        {
            get => _serialNumbers;
            set => SetProperty(ref _serialNumbers, value);
        }

        public ObservableCollectionExt<Material> ScannedMaterials
        {
            get => _scannedMaterials;
            set => SetProperty(ref _scannedMaterials, value);
        }

        public List<ConfigurationMaterial> ConfigurationMaterials
        {
            get => _configurationMaterials;
            set => SetProperty(ref _configurationMaterials, value);
        }

        public ConfigurationMaterial SelectedConfigurationMaterial
        {
            get => _selectedConfigurationMaterial;
            set => SetProperty(ref _selectedConfigurationMaterial, value);
        }

        public Material SelectedMaterial
        {
            get => _selectedMaterial;
            set => SetProperty(ref _selectedMaterial, value);
        }

        /// <summary>
        /// Localized stock text built from the available volume that the load and update methods
        /// write into the material; "N/A" is used when no volume is known.
        /// </summary>
        public string VolumeInStock => Localizer.GetText("Lbl_VolumeInStock",
            Item?.IndmMaterial?.AvailableVolume?.ToString(CultureInfo.CurrentUICulture) ?? "N/A");

        public ValidatableObject<string> SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }

        public ValidatableObject<string> ExchangeSerialNumber
        {
            get => _exchangeSerialNumber;
            set => SetProperty(ref _exchangeSerialNumber, value);
        }

        /// <summary>
        /// The two computed properties depend on the item, so they are raised again whenever the
        /// item reports a change.
        /// </summary>
        protected override void RaiseOnItemPropertyChanged()
        {
            base.RaiseOnItemPropertyChanged();
            RaisePropertyChanged(nameof(VolumeInStock));
            RaisePropertyChanged(nameof(CanChangeIsBillableFlag));
        }

        public ObservableCollectionExt<IWareHouseInfo> Warehouses
        {
            get => _warehouses;
            set => SetProperty(ref _warehouses, value);
        }

        public ValidatableObject<IWareHouseInfo> SelectedWarehouse
        {
            get => _selectedWarehouse;
            set => SetProperty(ref _selectedWarehouse, value);
        }

        public ObservableCollectionExt<BatchNumberInfo> Batches
        {
            get => _batches;
            set => SetProperty(ref _batches, value);
        }

        public ValidatableObject<IBatchNumberInfo> SelectedBatch
        {
            get => _selectedBatch;
            set => SetProperty(ref _selectedBatch, value);
        }

        public bool IsWarehousesVisible
        {
            get => _isWarehousesVisible;
            set => SetProperty(ref _isWarehousesVisible, value);
        }

        public bool IsBatchNumberVisible
        {
            get => _isBatchNumberVisible;
            set => SetProperty(ref _isBatchNumberVisible, value);
        }

        public bool IsContinueButtonVisible
        {
            get => _isContinueButtonVisible;
            set => SetProperty(ref _isContinueButtonVisible, value);
        }

        /// <summary>
        /// The billable flag is editable only when the task settings allow it and the material
        /// itself is editable.
        /// </summary>
        public bool CanChangeIsBillableFlag => _myTaskSettings.CanChangeIsBillableFlag && CanEditMaterial;
        public bool CanShowIsBillableFlag => _myTaskSettings.CanShowIsBillableFlag;

        #endregion

        #region Private Fields

        private readonly IMyTaskSettings _myTaskSettings;
        private bool _isDataLoaded;
        private bool _canEditMaterial;
        private bool _isEditMode;
        private bool _isScanningMode;
        private bool _isSerialNumberEnabled;
        private bool _isReplacementEnabled;
        private bool _isSerialNumberVisible;
        private bool _isExchangeSerialNumberVisible;
        private string _stringVolume;
        private ValidatableObject<decimal?> _volume = new();
        private ObservableCollectionExt<string> _serialNumbers = new();
        private ObservableCollectionExt<Material> _scannedMaterials = new();
        private List<ConfigurationMaterial> _configurationMaterials;
        private ConfigurationMaterial _selectedConfigurationMaterial;
        private Material _selectedMaterial;
        private readonly IMyTaskService _myTaskService;
        private ValidatableObject<string> _serialNumber = new();
        private ValidatableObject<string> _exchangeSerialNumber = new();

        private ObservableCollectionExt<IWareHouseInfo> _warehouses = new();
        private ValidatableObject<IWareHouseInfo> _selectedWarehouse = new();

        private ObservableCollectionExt<BatchNumberInfo> _batches = new();
        private ValidatableObject<IBatchNumberInfo> _selectedBatch = new();

        private bool _isWarehousesVisible;
        private bool _isBatchNumberVisible;
        private bool _isContinueButtonVisible;

        #endregion

        /// <summary>
        /// On return from the menu popup, the saved leave behaviour is restored and the base
        /// navigation handling is skipped, so the page does not reload its data.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (_isMenuOpen)
            {
                _isMenuOpen = false;
                OnEditLeave = _currentOnEditLeave;
                
                return;
            }
            
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Chooses the page mode from the navigation parameter, tested in this order: a Material to
        /// edit, a scan result for the current item, a task for adding, a non-empty list of scanned
        /// materials. If none matches, it navigates back.
        /// </summary>
        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            try
            {
                SetIsBusy("");

                if (NavigationService.GetParameterValue<Material>(parameters) is { } material)
                {
                    var myTasks = await _myTaskService.GetMyTasksAsync();
                    // The task is found among the user's tasks by the material's allocation id; it
                    // stays null if none matches.
                    _myTask = myTasks.FirstOrDefault(x => x.Id == material.ResourceAllocationId);

                    await _LoadMaterialData(material);
                }
                else if (NavigationService.GetParameterValue<CodeScanParams>(parameters) is { } codeScanParams
                         && Item is not null)
                {
                    // An empty code (for example a cancelled scan) leaves both serial numbers
                    // unchanged.
                    if (!codeScanParams.Code.IsNullOrEmpty())
                    {
                        if (codeScanParams.CodeScanActionType == CodeScanActionType.InstallSerialNumber)
                        {
                            Item.SerialNumber = codeScanParams.Code;
                            SerialNumber.Value = codeScanParams.Code;
                        }
                        else if (codeScanParams.CodeScanActionType == CodeScanActionType.DismantleSerialNumber)
                        {
                            Item.ExchangeSerialNumber = codeScanParams.Code;
                            ExchangeSerialNumber.Value = codeScanParams.Code;
                        }
                    }
                }
                else if ((_myTask = NavigationService.GetParameterValue<IMyTask>(parameters)) is { } myTask)
                {
                    IsEditMode = false;
                    IsScanningMode = false;
                    IsSerialNumberEnabled = false;

                    // Inconsistent-data events are subscribed only around loading the planned
                    // materials, so any inconsistency found there is shown as a warning.
                    var token =
                        EventAggr.GetEvent<Client.DataAccess.InconsistentDataEvent>()
                            .Subscribe(_HandleInconsistentDataEvent);
                    ConfigurationMaterials = await _materialService.Value.GetConfigurationMaterials(myTask);
                    EventAggr.GetEvent<Client.DataAccess.InconsistentDataEvent>().Unsubscribe(token);
                }
                else if (NavigationService.GetParameterValue<List<Material>>(parameters) is { } scannedMaterials &&
                         scannedMaterials.Any())
                {
                    // Scanning mode lists the scanned materials; SelectMaterialCommand then makes
                    // one of them the edited item.
                    ScannedMaterials.Reset(scannedMaterials);
                    IsScanningMode = true;
                    IsEditMode = false;
                }
                else
                {
                    await NavigationService.NavigateBackAsync();
                }
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Loads a material into the editor. CanEditMaterial is set before the allocations load,
        /// because the warehouse and batch visibility in LoadAvailableVolumeAsync depends on it. It
        /// is set again afterwards, then edit mode is switched on and the placement flags and
        /// validation run.
        /// </summary>
        private async Task _LoadMaterialData(Material material)
        {
            Item = material;
            CanEditMaterial = Item?.IsEditable == true && Item?.Status == MaterialStatus.Confirmed;

            if (Item?.IndmMaterial is not null)
            {
                try
                {
                    await LoadAvailableVolumeAsync(material.IndmMaterial);
                }
                catch (InconsistentDataException ex)
                {
                    await _HandleInconsistentDataEventAsync();
                    Logger.Log(AnalyticsName.DataInconsistency, "Error getting available volume for material", ex, LogPriority.High);
                }
            }

            SerialNumber.Value = Item?.SerialNumber;
            ExchangeSerialNumber.Value = Item?.ExchangeSerialNumber;
            Volume.Value = Item?.Volume;

            if (Volume.Value is { } volume)
            {
                // The text field is filled from the stored volume. This goes through
                // StringVolume's parse callback, which leaves Volume.Value as it is when the
                // parsed number matches.
                StringVolume = volume.ToString();
            }

            CanEditMaterial = Item?.IsEditable == true && Item.Status == MaterialStatus.Confirmed;

            IsEditMode = true;

            PlacementChangedCommand.Execute();
        }

        /// <summary>
        /// Fetches the material's allocations and rebuilds both lists. Warehouses are grouped by
        /// warehouse and detail: for example A/1 vol 2, A/1 vol 3 and A/2 vol 1 give A/1=5 and
        /// A/2=1. Batches are taken only from the selected warehouse, if there is one. It then
        /// reselects, sets the available volume and updates field visibility.
        /// </summary>
        private async Task LoadAvailableVolumeAsync(ConfigurationMaterial material)
        {
            var availableMaterial = await _materialService.Value.GetAvailableVolume(material.Id, _myTask);
            var allocations = availableMaterial.Successes.OfType<MaterialAllocationSuccess>().ToList();

            // Create warehouse info from material allocations
            var warehouseList = new List<WareHouseInfo>();

            foreach (var group in allocations.OrderBy(x => x.Warehouse).GroupBy(x => x.Warehouse))
            foreach (var subGroup in group.OrderBy(x => x.WarehouseDetail).GroupBy(x => x.WarehouseDetail))
            {
                var volume = subGroup.Sum(x => x.Volume);
                var volumeUnit = subGroup.FirstOrDefault()?.VolumeUnit;

                var info = new WareHouseInfo(group.Key, subGroup.Key, volume, volumeUnit);

                warehouseList.Add(info);
            }

            // Filter allocations by selected warehouse to get batch info only for selected warehouse
            if (SelectedWarehouse.Value is not null)
            {
                allocations = allocations.Where(x =>
                        x.Warehouse == SelectedWarehouse.Value.Name && x.WarehouseDetail == SelectedWarehouse.Value.Detail)
                    .ToList();
            }

            // Create batch info from material allocations
            var batchList = new List<BatchNumberInfo>();

            foreach (var group in allocations.OrderBy(x => x.BatchNumber).GroupBy(x => x.BatchNumber))
            {
                var volume = group.Sum(x => x.Volume);
                var volumeUnit = group.FirstOrDefault()?.VolumeUnit;

                var info = new BatchNumberInfo(group.Key,
                    volume,
                    volumeUnit);
                batchList.Add(info);
            }

            // Set before the lists and selections are replaced, so the update methods do not
            // rebuild the lists while the selections are written in code.
            _isUpdating = true;

            // Sort warehouses by name and then by detail
            warehouseList = warehouseList.OrderBy(x => x.Name).ThenBy(x => x.Detail).ToList();

            Warehouses.Reset(warehouseList);
            Batches.Reset(batchList.OrderBy(x => x.Number).ToList());

            // Select warehouse if there is exactly one warehouse available or already selected warehouse (from another planned material selected before)
            if (SelectedWarehouse.Value is not null)
            {
                var updatedWarehouse =
                    Warehouses.FirstOrDefault(x =>
                        x.Name == SelectedWarehouse.Value.Name && x.Detail == SelectedWarehouse.Value.Detail);
                SelectedWarehouse.Value = updatedWarehouse;
            }
            else if (Item?.Warehouse.IsNullOrEmpty() != false && Item?.WarehouseDetail.IsNullOrEmpty() != false)
            {
                if (Warehouses.Count == 1)
                {
                    SelectedWarehouse.Value = Warehouses.First();
                }
            }
            else
            {
                // A stored warehouse missing from the allocations is added as an entry with zero
                // volume and an empty unit, so the saved value can still be displayed and
                // selected.
                var warehouse = Warehouses?.FirstOrDefault(x =>
                                    x.Name == Item?.Warehouse && x.Detail == Item?.WarehouseDetail) ??
                                new WareHouseInfo(Item?.Warehouse, Item?.WarehouseDetail, 0, "");

                if (!Warehouses.Contains(warehouse))
                {
                    Warehouses.Add(warehouse);
                }

                SelectedWarehouse.Value = Item != null ? warehouse : null;
            }

            // Select batch if already selected (from another planned material selected before)
            if (SelectedBatch.Value is not null)
            {
                var updatedBatch = Batches.FirstOrDefault(x => x.Number == SelectedBatch.Value.Number);
                SelectedBatch.Value = updatedBatch;
            }
            else
            {
                // With no earlier batch, the item's stored batch number is matched; if no batch
                // matches, the selection is null.
                var batch = Item != null ? Batches.FirstOrDefault(x => x.Number == Item.BatchNumber) : null;
                SelectedBatch.Value = batch;
            }

            _isUpdating = false;

            if (Item?.IndmMaterial is { } cfg)
            {
                // The available volume prefers the batch, then the warehouse, then the total over
                // all warehouses; for example no batch with warehouses 5 and 1 gives 6.
                cfg.AvailableVolume = SelectedBatch.Value?.Volume is { } min1
                    ? min1
                    : SelectedWarehouse.Value?.Volume is { } min2
                        ? min2
                        : Warehouses.Select(x => x.Volume).Sum() is { } min3
                            ? min3
                            : 0;
            }

            // Editable materials show a picker only when there is a real choice (more than one
            // entry). Read-only materials show it only when the item has a stored value to
            // display.
            IsWarehousesVisible = (CanEditMaterial && Warehouses.Count > 1) ||
                                  (!CanEditMaterial && Item is not null && !string.IsNullOrWhiteSpace(Item.Warehouse));

            IsBatchNumberVisible = (CanEditMaterial && Batches.Count > 1) ||
                                   (!CanEditMaterial && Item is not null &&
                                    !string.IsNullOrWhiteSpace(Item.BatchNumber));

            // The continue button is needed whenever any warehouse, batch or serial-number choice
            // is still open for the user.
            IsContinueButtonVisible = IsWarehousesVisible || IsBatchNumberVisible || IsSerialNumberEnabled;

            RaisePropertyChanged(nameof(VolumeInStock));
        }

        /// <summary>
        /// Properties are filled by _LoadMaterialData during navigation, not through this hook.
        /// </summary>
        protected override Task LoadItemToPropertiesAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the edited values back onto the item only when it is editable. Warehouse, detail
        /// and batch become null when nothing is selected.
        /// </summary>
        protected override Task UpdateItemFromPropertiesAsync()
        {
            if (!CanEditMaterial)
            {
                return Task.CompletedTask;
            }

            Item.Volume = Volume.Value;
            Item.SerialNumber = SerialNumber.Value;
            Item.ExchangeSerialNumber = ExchangeSerialNumber.Value;
            Item.Warehouse = SelectedWarehouse.Value?.Name;
            Item.WarehouseDetail = SelectedWarehouse.Value?.Detail;
            Item.BatchNumber = SelectedBatch.Value?.Number;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves after up to three confirmations: empty volume, volume above stock, and a serial
        /// number not found in stock. Declining any of these returns false without saving. A volume
        /// of exactly 0 deletes the material, and any other value, null included, upserts it.
        /// </summary>
        protected override async Task<bool> SaveItemAsync()
        {
            bool result;

            try
            {
                SetIsBusy(Localizer.GetText("Bsy_Saving"));

                if (Item.Volume == null)
                {
                    var dialogResult = await ShowDialogAsync(
                        Localizer.GetText("Dlg_Warning"),
                        Localizer.GetText("Msg_VolumeIsEmpty"),
                        Localizer.GetText("Dlg_Yes"),
                        Localizer.GetText("Dlg_No"));

                    if (!dialogResult)
                    {
                        return false;
                    }
                }

                var isAvailable = await _materialService.Value.IsAvailableAsync(Item, _myTask);

                // A failed availability result means the used volume is higher than the stock; the
                // user may still save.
                if (isAvailable.IsFailed)
                {
                    var volumeDialogResult = await ShowDialogAsync(
                        Localizer.GetText("Dlg_Warning"),
                        Localizer.GetText("Msg_UsedVolumeIsHigherThanStockVolume"),
                        Localizer.GetText("Dlg_Yes"),
                        Localizer.GetText("Dlg_No"));

                    if (!volumeDialogResult)
                    {
                        return false;
                    }
                }

                // Serial checks apply only to serial-numbered materials with a positive volume. A
                // missing serial shows a warning and the save goes on; a serial that cannot be
                // found in stock asks whether to save anyway.
                if (Item?.IndmMaterial?.IndmIsSerialNoRequired == true && Item?.Volume > 0)
                {
                    if ((Item.IsInstalled || Item.IsReplaced) && string.IsNullOrEmpty(Item.SerialNumber)
                        || (Item.IsDismantled || Item.IsReplaced) && string.IsNullOrEmpty(Item.ExchangeSerialNumber))
                    {
                        await ShowWarningAsync(Localizer.GetText("Msg_MissingSerialNumber"));
                    }
                    else if ((Item.IsInstalled || Item.IsReplaced) && !string.IsNullOrEmpty(Item.SerialNumber))
                    {
                        var serialNumberDialogResult =
                            await _materialService.Value.CheckSerialNumber(Item);

                        if (!serialNumberDialogResult)
                        {
                            var warningDialogResult = await ShowDialogAsync(
                                Localizer.GetText("Dlg_Warning"),
                                Localizer.GetText("Msg_SerialNumberNotFoundInStock"),
                                Localizer.GetText("Dlg_Yes"),
                                Localizer.GetText("Dlg_No"));

                            if (!warningDialogResult)
                            {
                                return false;
                            }
                        }
                    }
                }

                if (Item?.Volume == 0)
                {
                    await _materialService.Value.DeleteMaterialAsync(Item);
                }
                else
                {
                    await _materialService.Value.UpsertMaterialAsync(Item);
                }

                result = true;
            }
            catch (Exception ex)
            {
                await ShowExceptionAsync(ex, Localizer.GetText("Err_DataSaveFailed"));
                Logger.Log(AnalyticsName.DataSave, "Error saving material", ex, LogPriority.High);
                result = false;
            }
            finally
            {
                SetIsNotBusy();
            }

            return result;
        }

        /// <summary>
        /// Rebuilds all rules from the current state, because they depend on the serial
        /// requirement, the visibility flags and whether the lists have entries.
        /// </summary>
        protected override void AddValidations()
        {
            const int minBasedOnExpectation = 1;

            SerialNumber.Validations.Clear();
            ExchangeSerialNumber.Validations.Clear();
            Volume.Validations.Clear();
            SelectedWarehouse.Validations.Clear();
            SelectedBatch.Validations.Clear();

            if (Item?.IndmMaterial?.IndmIsSerialNoRequired == true)
            {
                if (IsSerialNumberVisible)
                {
                    SerialNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
                    {
                        ValidationMessage = Localizer.GetText("Vld_SerialNumberMustBeFilled")
                    });
                }

                if (IsExchangeSerialNumberVisible)
                {
                    ExchangeSerialNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
                    {
                        ValidationMessage = Localizer.GetText("Vld_SerialNumberMustBeFilled")
                    });
                }

                // Closed range [1,1], so serial-numbered materials must have a volume of exactly
                // 1.
                Volume.Validations.Add(new IsInRangeRule<decimal?>(minBasedOnExpectation, minBasedOnExpectation, Range.Closed)
                {
                    ValidationMessage = Localizer.GetText("Vld_VolumeMustBe1")
                });

                Volume.Validations.Add(new IsNotNullOrEmptyRule<decimal?>
                {
                    ValidationMessage = Localizer.GetText("Vld_VolumeMustBeFilled")
                });
            }

            // Added for every material, whether or not it needs serial numbers.
            Volume.Validations.Add(new IsInAzureRangeRule<decimal?>
            {
                ValidationMessage = Localizer.GetText("Vld_NumericValueOutOfRange"),
            });

            // A warehouse is required only when there is at least one to pick, and the same holds
            // for batches below. With empty lists, no selection is demanded.
            if (Warehouses.Count > 0)
            {
                SelectedWarehouse.Validations.Add(new IsNotNullOrEmptyRule<IWareHouseInfo>
                {
                    ValidationMessage = Localizer.GetText("Vld_WarehouseMustBeFilled")
                });
            }

            if (Batches.Count > 0)
            {
                SelectedBatch.Validations.Add(new IsNotNullOrEmptyRule<IBatchNumberInfo>
                {
                    ValidationMessage = Localizer.GetText("Vld_BatchMustBeFilled")
                });
            }
        }

        /// <summary>
        /// Read-only materials are not validated, and IsValid keeps its earlier value.
        /// </summary>
        protected override Task ValidateItemCommandExecuteAsync()
        {
            if (!CanEditMaterial)
            {
                return Task.CompletedTask;
            }

            AddValidations();

            SerialNumber.Validate();
            ExchangeSerialNumber.Validate();
            Volume.Validate();
            SelectedWarehouse.Validate();
            SelectedBatch.Validate();

            // The item is valid only if all five fields pass their rules.
            IsValid = SelectedWarehouse.IsValid && SelectedBatch.IsValid && SerialNumber.IsValid &&
                      ExchangeSerialNumber.IsValid && Volume.IsValid;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Saving requires a confirmed, editable material that passed validation.
        /// </summary>
        protected override bool CanSaveItem()
        {
            return Item?.Status == MaterialStatus.Confirmed && Item.IsEditable && IsValid;
        }

        /// <summary>
        /// Turns a planned material into a new Material for the task and loads it into the editor.
        /// The task must be set, because its id, order item and service flag are read directly.
        /// Inconsistent data shows a warning, logs the error and leaves the page.
        /// </summary>
        public async Task AddNewMaterialContinue(ConfigurationMaterial item)
        {
            int cm = 1;
            try
            {
                SetIsBusy(Localizer.GetText("Bsy_Loading"));

                // Update the serial number if needed
                await _UpdateSerialNumber(item);

                var isBillableFlag = await _materialService.Value.GetIsBillableFlagFromOrderItem(_myTask.OrderItemId, _myTask.IsService);

                // The task's service flag chooses the entity type: service order for services,
                // project otherwise.
                var material = await _materialService.Value.GetMaterialAsync(item,
                    _myTask.IsService ? MaterialEntityType.ServiceOrder : MaterialEntityType.Project,
                    isBillableFlag);
                material.ResourceAllocationId = _myTask.Id;
                material.IsInstalled = true;
                material.IsEditable = true;
                // A new serial-numbered material starts at volume 1, matching the exactly-one
                // rule; others start empty.
                material.Volume = material.IndmMaterial?.IndmIsSerialNoRequired == true ? cm : (decimal?)null;
                if (Volume.Value is { } volume)
                {
                    StringVolume = volume.ToString();
                }

                _isUpdating = true;

                material.Warehouse = SelectedWarehouse?.Value?.Name;
                material.WarehouseDetail = SelectedWarehouse?.Value?.Detail;
                // With no batch selected, the only batch is used when exactly one exists;
                // otherwise the batch stays null.
                material.BatchNumber = SelectedBatch.Value?.Number ??
                                       (Batches.Count == 1 ? Batches.First().Number : (string)null);

                // Reloading through _LoadMaterialData makes the new material the item and
                // recalculates editability, lists and flags from it.
                await _LoadMaterialData(material);

                _isUpdating = false;

                ValidateItemCommand.Execute();

                RaiseDataLoaded(500);
            }
            catch (InconsistentDataException ex)
            {
                await _HandleInconsistentDataEventAsync();
                Logger.Log(AnalyticsName.DataInconsistency, "Error adding material", ex, LogPriority.High);
                await NavigationService.NavigateBackAsync();
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Entering either serial number sets the volume text to "1", which flows through
        /// StringVolume into Volume.Value, then validation runs again.
        /// </summary>
        public void UpdateVolume()
        {
            if (!string.IsNullOrEmpty(SerialNumber.Value) || !string.IsNullOrEmpty(ExchangeSerialNumber.Value))
            {
                StringVolume = "1";
            }

            ValidateItemCommand.Execute();
        }

        public override void Destroy()
        {
            // The three cached commands are released; the properties create new ones through ??=
            // if they are used again.
            _scanSerialNumberCommand = null;
            _selectMaterialCommand = null;
            _addNewMaterialCommand = null;

            base.Destroy();
        }
    }
}
