/*
 * Shows the service codes of one task as a grouped, searchable list, where the user can open, add
 * or bulk-delete entries. Navigation supplies the task through the region context, and then the
 * load command fetches that task's items through the lazily resolved service and resets the
 * collection. Whether add and delete are enabled depends on the task, the busy state and the
 * current selection. Collection and selection change handlers re-raise CanDeleteServiceCodes so
 * the delete command's enabled state stays current. Groups are keyed by the localized description
 * of each item's service code type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;
using Prism.Navigation;
using Prism.Regions;
using Prism.Regions.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ServiceCodeListViewModel : BaseSfTabListViewModel<ServiceCodeItem>
    {
        private readonly Lazy<IServiceCodeService> _serviceCodeService;

        public ServiceCodeListViewModel(Services.BaseServices baseServices, Lazy<IServiceCodeService> serviceCodeService, ISortSettings sortSettings)
            :base(baseServices, sortSettings)
        {
            // The wrapper is checked once here and the field is readonly, so the
            // `_serviceCodeService != null` tests in the Can properties are always true for a
            // constructed instance.
            _serviceCodeService = serviceCodeService ?? throw new ArgumentNullException(nameof(serviceCodeService));

            SortGroupId = PredefinedSortGroup.SortGroupServiceCodesId;

            _InitGroupingParameters();

            // An empty search matches everything. Otherwise the service code's name or local id
            // must contain the text, case-insensitively, so searching "AB" matches a name of
            // "xabc". Items without a ServiceCode never match a non-empty search, because the
            // null-conditional yields null, which is not equal to true.
            SearchPredicate = s => string.IsNullOrEmpty(SearchText)
                                   || s.ServiceCode?.Name.ToLowerSafe().Contains(SearchText.ToLower()) == true
                                   || s.ServiceCode?.GedmLocalId.ToLowerSafe().Contains(SearchText.ToLower()) == true;
        }

        private IMyTask _myTaskItem;

        public IMyTask MyTaskItem
        {
            get { return _myTaskItem; }
            set { SetProperty(ref _myTaskItem, value); }
        }


        private ObservableCollectionExt<ServiceCodeItem> _items = new();

        /// <summary>
        /// Gets or sets base items
        /// </summary>
        public override ObservableCollectionExt<ServiceCodeItem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        #region Commands properties

        /// <summary>
        /// This is evaluated on every read and resolves the lazy service on first use. It is true
        /// only when the view model is not busy, a task is set, the service allows deletion for
        /// that task, and at least one item is selected.
        /// </summary>
        public bool CanDeleteServiceCodes => IsNotBusy && MyTaskItem != null && _serviceCodeService != null && _serviceCodeService.Value.CanDeleteServiceCodes(MyTaskItem)
                                             && Items.Any(t => t.IsSelected);

        public bool CanAddServiceCode => MyTaskItem != null && _serviceCodeService != null && _serviceCodeService.Value.CanAddServiceCode(MyTaskItem);

        #endregion

        #region Commands definition and implementation

        private DelegateCommand<ServiceCodeItem> _itemTappedCommand;

        /// <summary>
        /// The command is created on first access and has no CanExecute, so `_Open` performs its
        /// own checks.
        /// </summary>
        public DelegateCommand<ServiceCodeItem> ItemTappedCommand =>
            _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<ServiceCodeItem>(async sci => await _Open(sci)));

        private DelegateCommand _addServiceCodeCommand;

        /// <summary>
        /// Gets add service code command.
        /// </summary>
        public DelegateCommand AddServiceCodeCommand => _addServiceCodeCommand
                                                               ?? (_addServiceCodeCommand = new DelegateCommand(async () => await _Add(),
                                                                                                                 () => CanAddServiceCode)
                                                                                                           .ObservesProperty(() => MyTaskItem));

        private DelegateCommand _deleteServiceCodesCommand;

        /// <summary>
        /// Gets delete service codes command.
        /// </summary>
        public DelegateCommand DeleteServiceCodesCommand => _deleteServiceCodesCommand
                                                              ?? (_deleteServiceCodesCommand = new DelegateCommand(async () => await _DeleteServiceCodeCommandExecute(),
                                                                                                                 () => CanDeleteServiceCodes)
                                                                                                       .ObservesProperty(() => IsBusy).
                                                                                                        ObservesProperty(() => MyTaskItem).
                                                                                                        ObservesProperty(()=> CanDeleteServiceCodes));


        /// <summary>
        /// When page is navigated to...
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <remarks>This method is called when both newly resolved instances or reused instances are navigated to.</remarks>
        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // MyTaskItem is replaced only when the region context is a task. Otherwise a reused
            // instance keeps its previous task and reloads it.
            if (navigationContext.NavigationService.Region.Context is IMyTask myTask)
            { 
                MyTaskItem = myTask;
            }

            // This runs on every navigation to the page, including a return to a reused instance,
            // so the list is fetched again each time.
            LoadItemsCommand.Execute();
        }


        private async Task _DeleteServiceCodeCommandExecute()
        {
            var ok = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"),
                Localizer.GetText("Dlg_DeleteSelected"),
                Localizer.GetText("Dlg_Delete"),
                Localizer.GetText("Btn_Cancel"));

            // Cancel leaves the selection and the list untouched.
            if (!ok) return; // Dialog returned from Cancel button...

            Logger.LogActivity(AnalyticsName.Command, "ServiceCodeListViewModel - Delete");

            // Delete
            var toRemove = new List<ServiceCodeItem>();

            // The selection is snapshotted with ToList, and removal waits until after the loop, so
            // Items is not changed while the selected items are being iterated.
            var items = Items.Where(t => t.IsSelected).ToList();
            foreach (var item in items)
            {
                // Items are deleted one at a time. A failure shows its result and the loop moves
                // on. For example, if three items are selected and the second fails, the first and
                // third are removed and the second stays in the list.
                SetIsBusy(Localizer.GetText("Bsy_Deleting"));
                var result = await _serviceCodeService.Value.DeleteServiceCodeItemAsync(item);
                if (result.IsSuccess)
                {
                    toRemove.Add(item);
                }
                else
                {
                    await ShowResultAsync(result);
                }
            }

            // All successful deletions are removed with a single Reset notification rather than
            // one per item. The busy state is cleared only after every deletion has been
            // attempted.
            Items?.RemoveRange(toRemove, NotifyCollectionChangedAction.Reset);
            SetIsNotBusy();
        }

        private async Task _Add()
        {
            if (!CanAddServiceCode) return;

            Logger.LogActivity(AnalyticsName.Command, "ServiceCodeListViewModel - Add");
            await NavigationService.NavigateToAsync("ServiceCodeEditPage", MyTaskItem);
        }

        private async Task _Open(ServiceCodeItem serviceCodeItem)
        {
            // A tap opens an item only when the list is in Multiple selection mode; in any other
            // mode it does nothing.
            if (SelectMode != Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, "ServiceCodeListViewModel - Open");

            if (serviceCodeItem == null) return;
            // The tapped item itself is the navigation parameter for the edit page, while `_Add`
            // passes the task instead.
            await NavigationService.NavigateToAsync("ServiceCodeEditPage", serviceCodeItem);

        }

        #endregion


        public override async Task LoadItemsCommandExecuteAsync()
        {
            // With no task or an empty task id there is nothing to fetch, and the current items
            // are left as they are.
            if (MyTaskItem == null || MyTaskItem.Id.IsNullOrEmpty()) return;
            Logger.LogActivity(AnalyticsName.Command, "ServiceCodeListViewModel - Load Data");

            await RunSafe(_LoadServiceCodes());
        }


        private async Task _LoadServiceCodes()
        {
            var serviceCodes = await _serviceCodeService.Value.GetServiceCodeItems(MyTaskItem.Id);

            if (serviceCodes != null)
            {
                // Items whose ServiceCode is null are still put into the list after one error
                // message and a data-inconsistency log entry.
                if (serviceCodes.Any(x => x.ServiceCode == null))
                {
                    await ShowErrorAsync(Localizer.GetText("Msg_WrongData"));
                    Logger.Log(AnalyticsName.DataInconsistency,
                        $"There are IndmConfirmationServiceCodeItems with ServiceCodeId == NULL!");
                }

                // set items
                Items.Reset(serviceCodes);
                // The logged count is taken after the reset, so it reflects the loaded list.
                Logger.Log(AnalyticsName.DataLoad, $"{Items.Count} Service codes loaded for Resource: {MyTaskItem.Id}");
            }
        }

        private void _InitGroupingParameters()
        {
            GroupingParameters = new List<Syncfusion.DataSource.GroupDescriptor>()
            {
                new Syncfusion.DataSource.GroupDescriptor()
                {
                    PropertyName = nameof(ServiceCodeItem.ServiceCodeType),
                    KeySelector = (obj) =>
                    {
                        // The null-forgiving cast treats every grouped object as a
                        // ServiceCodeItem. The type's description string is used as a localization
                        // key, so group headers show translated type names.
                        var type = (obj as ServiceCodeItem)!.ServiceCodeType.GetDescription();
                        return Localizer.GetText(type);
                    }
                }
            };

        }

        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);
            // CanDeleteServiceCodes depends on Items, so raising it here makes the delete command
            // re-query its enabled state.
            RaisePropertyChanged(nameof(CanDeleteServiceCodes));
        }

        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();
            // Selecting or deselecting changes the "any selected" condition of
            // CanDeleteServiceCodes, so it is raised here as well.
            RaisePropertyChanged(nameof(CanDeleteServiceCodes));
        }

        public override void Destroy()
        {
            // Clearing the cached commands means they are built anew if accessed after Destroy.
            _addServiceCodeCommand = null;
            _itemTappedCommand = null;
            base.Destroy();
        }
    }
}
