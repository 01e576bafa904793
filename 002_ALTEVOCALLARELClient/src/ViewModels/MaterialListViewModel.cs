/*
 * Shows and edits the materials recorded for one task (IMyTask). It loads them through the
 * material service and offers commands to add, scan, delete, confirm one or all, and open a
 * material in the edit page. The task comes from the navigation region context in OnNavigatedTo. A
 * scan result carried in the navigation parameters is looked up and opened for editing; otherwise
 * the list is reloaded. Command enablement combines IsNotBusy, MyTaskItem and the service's
 * permission checks, and data-changing handlers set busy, call the service, then rebuild the list
 * through _LoadMaterials.
 */
using ALTEVO.CALLAREL.Client.Models;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.Regions;
using Prism.Regions.Navigation;
using FluentResults;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Services;
using Syncfusion.ListView.XForms;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Entity = ALTEVO.CALLAREL.Client.Models.BaseEntity;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;


namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class MaterialListViewModel : BaseSfTabListViewModel<Material>
    {
        /// <summary>
        /// Read only by the two billable-flag properties, which tell the view whether the flag is
        /// shown and whether it can be changed.
        /// </summary>
        private readonly IMyTaskSettings _myTaskSettings;

        #region Properties
        /// <summary>
        /// Wrapped in Lazy, so the service is resolved only on the first .Value access; the null
        /// checks in the Can* properties test the wrapper, not the service.
        /// </summary>
        private Lazy<IMaterialService> _materialService { get; }
        private Lazy<ICodeScanService> _codeScanService { get; }
        /// <summary>
        /// Task whose materials are listed. It stays null until OnNavigatedTo finds one, and while
        /// it is null loading returns early and the Can* properties are false.
        /// </summary>
        private IMyTask _myTaskItem;
        /// <summary>
        /// Starts as an empty collection rather than null, so Items.Any in CanConfirmMaterials
        /// works before the first load.
        /// </summary>
        private ObservableCollectionExt<Material> _items = new ObservableCollectionExt<Material>();
        /// <summary>
        /// Holds a scan result between returning to this page and looking the code up. It is
        /// cleared before a new scan and after each lookup, so one code is processed only once.
        /// </summary>
        private CodeScanParams _scannedCode;
        #endregion

        #region Constructors
        public MaterialListViewModel(BaseServices baseServices, Lazy<IMaterialService> materialService, Lazy<ICodeScanService> codeScanService, ISortSettings sortSettings, IMyTaskSettings myTaskSettings) : base(baseServices, sortSettings)
        {
            _materialService = materialService ?? throw new ArgumentNullException(nameof(materialService));
            _codeScanService = codeScanService ?? throw new ArgumentNullException(nameof(codeScanService));
            _myTaskSettings = Ensure.NotNull(myTaskSettings, nameof(myTaskSettings));

            // Selects the saved sort options that belong to the materials list.
            SortGroupId = PredefinedSortGroup.SortGroupMaterialsId;
            // Case-insensitive match on Name; an empty search shows every item. For example, "cab"
            // matches "Cable" because both sides are lower-cased before Contains.
            SearchPredicate = t => string.IsNullOrEmpty(SearchText) || t.Name.ToLowerSafe().Contains(SearchText.ToLower());
        }
        #endregion

        #region Public properties
        public IMyTask MyTaskItem
        {
            get { return _myTaskItem; }
            set { SetProperty(ref _myTaskItem, value); }
        }

        public override ObservableCollectionExt<Material> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public CodeScanParams ScannedCode
        {
            get { return _scannedCode; }
            set { SetProperty(ref _scannedCode, value); }
        }

        /// <summary>
        /// Shared by AddMaterialCommand and ScanCodeCommand, since a scan also ends in adding a
        /// material.
        /// </summary>
        public bool CanAddMaterial => IsNotBusy && MyTaskItem != null && _materialService != null && _materialService.Value.CanAddMaterial(MyTaskItem);
        /// <summary>
        /// Also needs at least one selected item; it is raised by hand from the selection and
        /// collection hooks because it is computed.
        /// </summary>
        public bool CanDeleteMaterials => MyTaskItem != null && IsNotBusy && _materialService != null && IsAnySelected && _materialService.Value.CanDeleteMaterials(MyTaskItem);
        /// <summary>
        /// True only while at least one listed material is NotConfirmed, besides the usual busy,
        /// task and service checks.
        /// </summary>
        public bool CanConfirmMaterials => MyTaskItem != null && Items.Any(x => x.Status == MaterialStatus.NotConfirmed) && IsNotBusy && _materialService != null && _materialService.Value.CanConfirmMaterials(MyTaskItem);

        public bool CanChangeIsBillableFlag => _myTaskSettings.CanChangeIsBillableFlag;
        public bool CanShowIsBillableFlag => _myTaskSettings.CanShowIsBillableFlag;
        #endregion

        #region Commands
        private DelegateCommand<Material> _itemTappedCommand;
        /// <summary>
        /// Has no can-execute check, so it runs even while busy; the handler itself filters on
        /// selection mode.
        /// </summary>
        public DelegateCommand<Material> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<Material>(async (m) => await _ItemTappedCommandExecute(m)));

        private DelegateCommand<Material> _confirmMaterialCommand;
        /// <summary>
        /// Takes the material as command parameter so _CanConfirm can ask the service about that
        /// one record.
        /// </summary>
        public DelegateCommand<Material> ConfirmMaterialCommand => _confirmMaterialCommand ?? (_confirmMaterialCommand = new DelegateCommand<Material>(async (m) => await _ConfirmMaterialCommandExecute(m), _CanConfirm).ObservesProperty(() => IsBusy).ObservesProperty(() => MyTaskItem));

        private DelegateCommand _addMaterialCommand;
        public DelegateCommand AddMaterialCommand => _addMaterialCommand ?? (_addMaterialCommand = new DelegateCommand(async () => await _AddMaterialCommandExecute(), () => CanAddMaterial).ObservesProperty(() => IsBusy).ObservesProperty(() => MyTaskItem));

        private DelegateCommand _confirmAllCommand;
        public DelegateCommand ConfirmAllCommand => _confirmAllCommand ?? (_confirmAllCommand = new DelegateCommand(async () => await _ConfirmAllCommandExecute(), () => CanConfirmMaterials).ObservesProperty(() => IsBusy).ObservesProperty(() => MyTaskItem));

        private DelegateCommand _deleteMaterialCommand;
        /// <summary>
        /// Also observes CanDeleteMaterials, so the button follows the selection, not only busy
        /// state and task.
        /// </summary>
        public DelegateCommand DeleteMaterialCommand => _deleteMaterialCommand ?? (_deleteMaterialCommand = new DelegateCommand(async () => await _DeleteCommandExecute(), () => CanDeleteMaterials).ObservesProperty(() => IsBusy).ObservesProperty(() => MyTaskItem).ObservesProperty(() => CanDeleteMaterials));

        private DelegateCommand _scanCodeCommand;
        public DelegateCommand ScanCodeCommand => _scanCodeCommand ?? (_scanCodeCommand = new DelegateCommand(async () => await _ScanCodeCommandExecute(), () => CanAddMaterial).ObservesProperty(() => IsBusy).ObservesProperty(() => MyTaskItem));
        #endregion

        #region Command handlers
        private async Task _ScanCodeCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Scan code");

            // When scanning is not possible, only an info message is shown and no navigation
            // happens.
            if (await _codeScanService.Value.CanScanQrCodeAsync())
            {
                // Clears any earlier result so a stale code is not reused when this page is shown
                // again.
                ScannedCode = null;
                // The AddMaterial action type tells the scan page what the code is for; the result
                // comes back through OnNavigatedTo's parameters.
                await NavigationService.NavigateToAsync("CodeScanPage", new CodeScanParams() { CodeScanActionType = CodeScanActionType.AddMaterial });
            }
            else
            {
                await ShowInfoAsync(Localizer.GetText("Msg_NotPossibleToScanCode"));
            }
        }

        private async Task _DeleteCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Delete");

            if (Items == null)
            {
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_Deleting"));

            // Snapshot of the selection taken before any deletion, so the later reload cannot
            // change the collection being enumerated.
            List<Material> selectedItems = Items.Where(t => t.IsSelected).ToList();

            foreach (var item in selectedItems)
            {
                // Deletions run one at a time, each awaited before the next.
                await _materialService.Value.DeleteMaterialAsync(item);
            }

            // The list is rebuilt from the service rather than by removing items locally.
            await _LoadMaterials();

            SetIsNotBusy();
        }

        private async Task _ConfirmAllCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Confirm all");

            if (Items == null)
            {
                return;
            }

            // Only NotConfirmed materials take part in a bulk confirm.
            List<Material> materials = Items.Where(x => x.Status == MaterialStatus.NotConfirmed).ToList();

            // Materials needing a serial number are dropped after one warning, since a serial must
            // be entered per record.
            if (materials.Any(x => x.IndmMaterial?.IndmIsSerialNoRequired == true))
            {
                await ShowWarningAsync(Localizer.GetText("Msg_SomeOfRecordsRequireSerialNumber"));

                materials = materials.Where(x => x.IndmMaterial?.IndmIsSerialNoRequired != true).ToList();
            }

            SetIsBusy(Localizer.GetText("Bsy_PleaseWait"));

            // Becomes false if any material's availability check fails or returns no value, and
            // never resets to true within the loop.
            bool isAvailableMaterial = true;
            bool isMoreWarehouses = false;
            bool isMoreBatches = false;
            List<Material> materialsToRemove = new List<Material>();
            foreach (Material material in materials)
            {
                bool isToRemove = false;
                Result<List<MaterialAllocationSuccess>> availableResult = await _materialService.Value.IsAvailableAsync(material, _myTaskItem);
                if (availableResult.IsFailed || availableResult.Value == null)
                {
                    isAvailableMaterial = false;
                }
                // A failed check yields an empty list, so that material adds no warehouses or
                // batches and is not removed for them.
                List<MaterialAllocationSuccess> availableResultList = availableResult.ValueOrDefault?.ToList() ?? new List<MaterialAllocationSuccess>();

                List<WareHouseInfo> warehouses = new List<WareHouseInfo>();
                // Groups allocations by Warehouse, then by WarehouseDetail, and sums Volume per
                // pair. Example: (W1,A,2), (W1,A,3), (W1,B,1) give W1/A=5 and W1/B=1, so two
                // entries.
                foreach (var warehouseGroup in availableResultList.OrderBy(x => x.Warehouse).GroupBy(x => x.Warehouse))
                {
                    foreach (var warehouseDetailGroup in warehouseGroup.OrderBy(x => x.WarehouseDetail).GroupBy(x => x.WarehouseDetail))
                    {
                        decimal? wareHouseVolume = warehouseDetailGroup.Sum(x => x.Volume);
                        string wareHouseVolumeUnit = warehouseDetailGroup.FirstOrDefault()?.VolumeUnit;

                        WareHouseInfo warehouseInfo = new WareHouseInfo(warehouseGroup.Key, warehouseDetailGroup.Key, wareHouseVolume, wareHouseVolumeUnit);
                        warehouses.Add(warehouseInfo);
                    }
                }
                // Stock spread over more than one warehouse location leaves the choice to the
                // user, so the material is left out of the bulk confirm.
                if (warehouses.Count > 1)
                {
                    isMoreWarehouses = true;
                    isToRemove = true;
                }

                List<BatchNumberInfo> batchesInfo = new List<BatchNumberInfo>();
                // Batches are grouped across all warehouses, so one batch held in two warehouses
                // still counts once here.
                foreach (var batchNumberGroup in availableResultList.OrderBy(x => x.BatchNumber).GroupBy(x => x.BatchNumber))
                {
                    decimal? batchNumberVolume = batchNumberGroup.Sum(x => x.Volume);
                    string batchNumberVolumeUnit = batchNumberGroup.FirstOrDefault()?.VolumeUnit;

                    BatchNumberInfo batchInfo = new BatchNumberInfo(batchNumberGroup.Key, batchNumberVolume, batchNumberVolumeUnit);
                    batchesInfo.Add(batchInfo);
                }
                if (batchesInfo.Count > 1)
                {
                    isToRemove = true;
                    isMoreBatches = true;
                }

                if (isToRemove)
                {
                    materialsToRemove.Add(material);
                }
            }

            // Removal happens after the loop because the list cannot be changed while it is being
            // enumerated.
            foreach (var toRemove in materialsToRemove)
            {
                materials.Remove(toRemove);
            }

            if (!isAvailableMaterial)
            {
                // Busy is cleared before the dialog so it can be answered; No cancels the whole
                // confirm, Yes keeps the unavailable materials in the list.
                SetIsNotBusy();

                if (!await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Msg_SomeOfUsedVolumeIsHigherThanStockVolume"),
                      Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                {
                    return;
                }
            }

            string warehousesAndBatches = "";
            // Chooses the fragment inserted into the warning: both, warehouses only, or batches
            // only.
            if (isMoreWarehouses & isMoreBatches)
            {
                warehousesAndBatches = Localizer.GetText("Msg_WarehousesOrBatches");
            }
            else if (isMoreWarehouses)
            {

                warehousesAndBatches = Localizer.GetText("Msg_Warehouses");
            }
            else if (isMoreBatches)
            {

                warehousesAndBatches = Localizer.GetText("Msg_Batches");
            }

            // The warning is informative only; confirmation continues with the remaining materials
            // afterwards.
            if (!warehousesAndBatches.IsNullOrWhiteSpace())
            {
                SetIsNotBusy();
                await ShowWarningAsync(Localizer.GetText("Msg_SomeOfRecordsHaveWarehousesOrBatches", warehousesAndBatches));
            }

            SetIsBusy(Localizer.GetText("Bsy_PleaseWait"));
            // The list may be empty when every material was filtered out; it is still passed to
            // the service.
            await _materialService.Value.ConfirmMaterialsAsync(materials, MyTaskItem);

            await _LoadMaterials();

            SetIsNotBusy();
        }

        private async Task _AddMaterialCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Add material");

            // Marks this page as no longer on top before pushing the edit page.
            _isTopPage = false;
            await NavigationService.NavigateToAsync("MaterialEditPage", MyTaskItem);
        }

        private async Task _ConfirmMaterialCommandExecute(Material material)
        {
            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Confirm");

            if (Items == null)
            {
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_PleaseWait"));

            // A failed availability check only warns; the user may still confirm.
            Result<List<MaterialAllocationSuccess>> available = await _materialService.Value.IsAvailableAsync(material, MyTaskItem);
            if (available.IsFailed)
            {
                SetIsNotBusy();

                if (!await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Msg_UsedVolumeIsHigherThanStockVolume"),
                        Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                {
                    return;
                }
            }


            SetIsBusy(Localizer.GetText("Bsy_PleaseWait"));
            // On success the returned record takes the original's position, so the list updates
            // without a full reload.
            Result<Material> result = await _materialService.Value.ConfirmMaterialAsync(material, MyTaskItem);
            if (result.IsSuccess)
            {
                var index = Items?.IndexOf(material);
                // Index is null only when Items is null.
                if (index != null)
                {
                    Items?.Remove(material);
                    Items?.Insert((int)index, result.Value);
                }
            }
            else
            {
                // On failure nothing in the list changes and no edit page opens.
                SetIsNotBusy();
                return;
            }

            SetIsNotBusy();

            // After confirmation, a record needing a serial number is opened so the serial number
            // can be entered. Otherwise it is opened only when the result carries reasons, with
            // OriginalVolume cleared first. The confirm tick shows outside multiple selection, so
            // the record is opened directly rather than through the tap handler.
            if (material.IndmMaterial?.IndmIsSerialNoRequired ?? false)
            {
                await NavigationService.NavigateToAsync("MaterialEditPage", result.Value);
            }
            else if (result.Reasons.Any())
            {
                result.Value.OriginalVolume = null;
                await NavigationService.NavigateToAsync("MaterialEditPage", result.Value);
            }
        }

        /// <summary>
        /// Opens a tapped material for editing. It does nothing unless the list is in multiple
        /// selection mode.
        /// </summary>
        private async Task _ItemTappedCommandExecute(Material material)
        {
            if (SelectMode != SelectionMode.Multiple)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Open");

            Material item;
            // A NotConfirmed material is synchronised first. It is then copied into a new
            // Material, with Id named in the copy call, and the copy is marked Confirmed, so the
            // edit page works on a fresh record rather than the unconfirmed one.
            if (material.Status == MaterialStatus.NotConfirmed)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
                await _materialService.Value.Sync(false);

                item = new Material();
                material.CopyPropertiesTo(item, null, new string[] { nameof(Entity.Id) });
                item.Status = MaterialStatus.Confirmed;
                SetIsNotBusy();
            }
            else
            {
                // Confirmed materials are opened as they are.
                item = material;
            }

            await NavigationService.NavigateToAsync("MaterialEditPage", item);
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            // Without a task or its Id nothing loads, and Items keeps whatever it already holds.
            if (MyTaskItem == null || MyTaskItem.Id.IsNullOrEmpty())
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, "MaterialListViewModel - Load Data");

            // Wrapped in RunSafe; the count is logged afterwards from whatever Items then
            // contains.
            await RunSafe(_LoadMaterials());

            Logger.Log(AnalyticsName.DataLoad, $"{Items?.Count} Materials loaded for Resource: {MyTaskItem.Id}");
        }        

        private async Task _LoadMaterials()
        {
            List<Material> materials = await _materialService.Value.GetMaterialsAsync(MyTaskItem);
            // A null result leaves the list untouched; any non-null list, even an empty one,
            // replaces the contents.
            if (materials != null)
            {
                // The public setter can leave Items null, so it is recreated before Reset.
                if (Items == null)
                {
                    Items = new ObservableCollectionExt<Material>();
                }

                Items.Reset(materials);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Without a task in the region context, the earlier MyTaskItem is kept, so coming back
        /// from the edit page still shows the same task.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            IMyTask myTaskItem = navigationContext.NavigationService.Region.Context as IMyTask;
            if (myTaskItem != null)
            {
                MyTaskItem = myTaskItem;
            }

            if (MyTaskItem != null && !MyTaskItem.Id.IsNullOrEmpty())
            {
                // A CodeScanParams parameter replaces ScannedCode; when there is none, the current
                // value is kept.
                CodeScanParams codeScanParams = NavigationService.GetParameterValue<CodeScanParams>(navigationContext.Parameters);
                if (codeScanParams != null)
                {
                    ScannedCode = codeScanParams;
                }

                // Only a non-empty code triggers a lookup; a null result or empty code falls
                // through to a plain reload.
                if (ScannedCode?.Code.IsNullOrEmpty() == false)
                {
                    SetIsBusy("");

                    // The billable flag comes from the task's order item and whether the task is a
                    // service, and is passed into the lookup.
                    var isBillable = await _materialService.Value.GetIsBillableFlagFromOrderItem(MyTaskItem.OrderItemId, MyTaskItem.IsService);

                    // Service tasks look the code up as ServiceOrder materials, all others as
                    // Project materials.
                    List<Material> materials = await _materialService.Value.GetMaterialsAsync(ScannedCode.Code, MyTaskItem.IsService ? MaterialEntityType.ServiceOrder : MaterialEntityType.Project,isBillable);
                    // Cleared before navigating away so returning to this page does not repeat the
                    // lookup.
                    ScannedCode = null;

                    if (materials.Any())
                    {
                        if (materials.Count == 1)
                        {
                            Material material = materials.First();
                            material.IsInstalled = true;
                            material.ResourceAllocationId = MyTaskItem.Id;
                            // A serial-numbered material starts at volume 1, one serial per
                            // record; any other starts with no volume for the user to enter.
                            material.Volume = material.IndmMaterial?.IndmIsSerialNoRequired == true ? 1 : (decimal?)null;

                            SetIsNotBusy();
                            // Opened directly, as several matches are, in any selection mode.
                            await NavigationService.NavigateToAsync("MaterialEditPage", material);
                        }
                        else
                        {
                            // With several matches each is marked installed and tied to the task,
                            // the volume is left as returned, and the whole list goes to the edit
                            // page.
                            materials.ForEach(x =>
                            {
                                x.IsInstalled = true;
                                x.ResourceAllocationId = MyTaskItem.Id;
                            });

                            SetIsNotBusy();
                            await NavigationService.NavigateToAsync("MaterialEditPage", materials);
                        }
                    }
                    else
                    {
                        // When nothing matches, the user is warned and the list is reloaded.
                        await ShowWarningAsync(Localizer.GetText("Msg_NoMaterialFound"));
                        LoadItemsCommand.Execute();
                    }
                }
                else
                {
                    LoadItemsCommand.Execute();
                }
            }
            else
            {
                // With no usable task, only the busy state is cleared.
                SetIsNotBusy();
            }
        }

        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();

            // CanDeleteMaterials is computed, so it must be raised when the selection changes for
            // DeleteMaterialCommand to re-evaluate.
            RaisePropertyChanged(nameof(CanDeleteMaterials));
        }

        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);

            // Added or removed items can change the selection too, so the same notification is
            // raised here.
            RaisePropertyChanged(nameof(CanDeleteMaterials));
        }

        #endregion

        #region Private helpers
        private bool _CanConfirm(Material material)
        {
            // MyTaskItem is passed as it is, null included; the service decides whether this
            // material can be confirmed.
            return IsNotBusy && _materialService.Value.CanConfirmMaterial(MyTaskItem, material);
        }
        #endregion

        #region Destroy
        public override void Destroy()
        {
            // Dropping the cached commands means the properties would build fresh ones if read
            // again.
            _itemTappedCommand = null;
            _confirmAllCommand = null;
            _confirmMaterialCommand = null;
            _addMaterialCommand = null;
            _deleteMaterialCommand = null;
            _scanCodeCommand = null;

            base.Destroy();
        }
        #endregion
    }
}
