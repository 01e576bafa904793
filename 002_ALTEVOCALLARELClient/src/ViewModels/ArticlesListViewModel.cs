/*
 * Shows the article lines of one service request as a searchable, sortable list and lets the user
 * add, scan, open and delete them. The service request and any scan result arrive as navigation
 * parameters, read in both InitializeAsync and OnNavigatedTo. Each arrival on the page does one of
 * two things. With a pending scanned code, it looks up matching materials, opens the edit page
 * with one article or a list of them, then reloads. Otherwise it runs the normal load, which
 * synchronizes and then fetches. Add and scan stay disabled while busy or while the request is not
 * editable, and they also refuse while the list already holds an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ArticlesListViewModel : BaseListViewModel<IServiceRequestItem>
    {
        /// <summary>
        /// Set from navigation parameters. OnNavigatedTo consumes it and resets it to null, so a
        /// later return to the page does not repeat the material lookup.
        /// </summary>
        private CodeScanParams _scannedCode;
        private IServiceRequest _serviceRequest;
        private IMaterialService _materialService { get; }
        private ICodeScanService _codeScanService { get; }
        private IServiceRequestService _serviceRequestService { get; }
        /// <summary>
        /// Starts as an empty collection. Loading and deleting change this instance in place
        /// through Reset and RemoveRange rather than assigning a new one.
        /// </summary>
        private ObservableCollectionExt<IServiceRequestItem> _items = new ObservableCollectionExt<IServiceRequestItem>();
        private DelegateCommand<IServiceRequestItem> _itemTappedCommand;
        private DelegateCommand _addMaterialCommand;
        private DelegateCommand _deleteMaterialCommand;
        private DelegateCommand _scanCodeCommand;
        
        public ArticlesListViewModel(BaseServices baseServices,
                                      IMaterialService materialService,
                                      ICodeScanService codeScanService,
                                      IServiceRequestService serviceRequestService,
                                      ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            _materialService = materialService ?? throw new ArgumentNullException(nameof(materialService));
            _codeScanService = codeScanService ?? throw new ArgumentNullException(nameof(codeScanService));
            _serviceRequestService = serviceRequestService ?? throw new ArgumentNullException(nameof(serviceRequestService));
            
            // Selects the materials sort group for the sort settings passed to the base list.
            SortGroupId = PredefinedSortGroup.SortGroupMaterialsId;

            // An empty search text matches every item. Otherwise the match is a case-insensitive
            // substring test on Name, so "Bolt" matches "hex bolt m8".
            SearchPredicate = (t) => string.IsNullOrEmpty(SearchText) || t.Name.ToLowerSafe().Contains(SearchText.ToLower());
        }

        public override ObservableCollectionExt<IServiceRequestItem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        
        public CodeScanParams ScannedCode
        {
            get => _scannedCode;
            set => SetProperty(ref _scannedCode, value);
        }

        public IServiceRequest ServiceRequest
        {
            get => _serviceRequest;
            set => SetProperty(ref _serviceRequest, value);
        }

        /// <summary>
        /// False while no service request has arrived, which keeps add, delete and scan disabled
        /// until one does.
        /// </summary>
        public bool CanModifyItems => ServiceRequest != null && ServiceRequest.IsEditable;

        /// <summary>
        /// Commands are created lazily on first access and cached. ObservesProperty re-evaluates
        /// CanExecute whenever IsBusy changes.
        /// </summary>
        public DelegateCommand<IServiceRequestItem> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IServiceRequestItem>(async (m) => await _Open(m), (m) => IsNotBusy).ObservesProperty(() => IsBusy));

        public DelegateCommand AddMaterialCommand => _addMaterialCommand ?? (_addMaterialCommand = new DelegateCommand(async () => await _AddMaterial(), () => IsNotBusy && CanModifyItems).ObservesProperty(() => IsBusy).ObservesProperty(() => ServiceRequest));

        /// <summary>
        /// Delete also observes IsAnySelected, so it enables only once at least one item is
        /// selected.
        /// </summary>
        public DelegateCommand DeleteMaterialCommand => _deleteMaterialCommand ?? (_deleteMaterialCommand = new DelegateCommand(async () => await _Delete(), () => IsNotBusy && CanModifyItems && IsAnySelected).ObservesProperty(() => IsAnySelected).ObservesProperty(() => IsBusy).ObservesProperty(() => ServiceRequest));

        public DelegateCommand ScanCodeCommand => _scanCodeCommand ?? (_scanCodeCommand = new DelegateCommand(async () => await _ScanCode(), () => IsNotBusy && CanModifyItems).ObservesProperty(() => IsBusy).ObservesProperty(() => ServiceRequest));

        #region Main

        private async Task _ScanCode()
        {
            Logger.LogActivity(AnalyticsName.Command, "ArticlesListViewModel - Scan code");

            // Scanning is refused once the list holds any item; see _ValidateItemsCount.
            if (!await _ValidateItemsCount()) { return; }
            
            if (await _codeScanService.CanScanQrCodeAsync())
            {
                // Cleared before leaving, so a code left over from an earlier scan cannot be
                // processed when navigation returns to this page.
                ScannedCode = null;
                await NavigationService.NavigateToAsync("CodeScanPage", new CodeScanParams{ CodeScanActionType = CodeScanActionType.AddMaterial });
            }
            else
            {
                await ShowInfoAsync(Localizer.GetText("Msg_NotPossibleToScanCode"));
            }
        }

        private async Task _Delete()
        {
            Logger.LogActivity(AnalyticsName.Command, "ArticlesListViewModel - Delete");

            SetIsBusy(Localizer.GetText("Bsy_Deleting"));
            
            var deleted = new List<IServiceRequestItem>();
            // A failed delete shows its result and the loop moves on to the next item. Only
            // successful deletions are collected for removal.
            foreach (var m in Items.Where(t => t.IsSelected))
            {
                var result = await _serviceRequestService.DeleteServiceRequestItemAsync(m);
                if (result.IsFailed)
                {
                    await ShowResultAsync(result);
                }
                else
                {
                    deleted.Add(m);
                }
            }
            
            // Selection is cleared before busy ends, which also disables the delete command
            // through IsAnySelected.
            UnselectAllItemsCommand.Execute();
            
            SetIsNotBusy();
            
            // Removal happens after the loop because the loop enumerates Items. Removing while
            // enumerating would change the collection under the Where query.
            Items.RemoveRange(deleted);
        }

        private async Task _AddMaterial()
        {
            Logger.LogActivity(AnalyticsName.Command, "ArticlesListViewModel - Add material");

            if (!await _ValidateItemsCount()) { return; }

            // Passes the current service request itself as the navigation parameter to the edit
            // page.
            await NavigationService.NavigateToAsync("ArticleEditPage", _serviceRequest);
        }
        
        private async Task _Open(IServiceRequestItem article)
        {
            // Taps open an article only when the list is in Multiple selection mode; in any other
            // mode the tap does nothing.
            if (SelectMode != SelectionMode.Multiple)
            {
                return;
            }
            
            Logger.LogActivity(AnalyticsName.Command, "ArticlesListViewModel - Open");

            // For a request that is not editable, a tap logs the activity and then does nothing.
            if (ServiceRequest.IsEditable)
            {
                await NavigationService.NavigateToAsync("ArticleEditPage", article);
            }
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            await _LoadArticles();
        }

        private async Task _LoadArticles()
        {
            // Without a request or with an empty Id, nothing is synchronized or loaded and the
            // list keeps its current contents.
            if (_serviceRequest == null || _serviceRequest.Id.IsNullOrEmpty())
            {
                return;
            }
            
            // Items are synchronized first under RunSafe, which supplies the busy text and the
            // failure message. Only then are they read.
            await RunSafe(_serviceRequestService.SynchronizeServiceRequestItems(false), Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));

            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            
            var result = await _serviceRequestService.GetServiceRequestItemsAsync(_serviceRequest);
            
            SetIsNotBusy();

            if (result.IsSuccess)
            {
                // Reset replaces the whole list with the fetched items.
                Items.Reset(result.Value);
                Logger.Log(AnalyticsName.DataLoad, $"{Items.Count} Articles loaded for service request: {_serviceRequest.Id}");
            }
            else
            {
                await ShowResultAsync(result);
            }
        }

        private async Task<bool> _ValidateItemsCount()
        {
            // Any existing item blocks adding, so a request holds at most one article through this
            // page. With one item, add or scan shows the limit message and returns false. A null
            // Items compares as false and allows adding.
            if (Items?.Count > 0)
            {
                await ShowInfoAsync(Localizer.GetText("Msg_LimitArticlesExceeded"));
                return false;
            }
            
            return true;
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
            
            // The same parameters are read again in OnNavigatedTo, so either entry point can
            // supply the request or the scan result.
            var codeScanParams = NavigationService.GetParameterValue<CodeScanParams>(parameters);
            if (codeScanParams != null)
            {
                ScannedCode = codeScanParams;
            }

            var serviceRequest = NavigationService.GetParameterValue<IServiceRequest>(parameters);
            if (serviceRequest != null)
            {
                ServiceRequest = serviceRequest;
            }
        }
        
        /// <summary>
        /// Runs on each navigation to the page, including the return from the scan and edit pages.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var serviceRequest = NavigationService.GetParameterValue<IServiceRequest>(parameters);
            if (serviceRequest != null)
            {
                ServiceRequest = serviceRequest;
            }
            
            var codeScanParams = NavigationService.GetParameterValue<CodeScanParams>(parameters);
            if (codeScanParams != null)
            {
                ScannedCode = codeScanParams;
            }

            // A comparison with false is true only when the code exists and is non-empty. A null
            // ScannedCode or a null Code gives null, which falls through to the normal load.
            if (ScannedCode?.Code.IsNullOrEmpty() == false)
            {
                var materials = (await _materialService.GetMaterialsAsync(this.ScannedCode.Code, MaterialEntityType.ServiceOrder, true)).ToList();
                // Keeps the first material for each IndmMaterialId. Two results sharing one id
                // therefore count as one and take the single-article branch.
                materials = materials.DistinctBy(x => x.IndmMaterialId).ToList();
                // Cleared before any navigation, so coming back from the edit page does not run
                // the lookup again.
                ScannedCode = null;

                if (materials.Any())
                {
                    if (materials.Count == 1)
                    {
                        var material = materials.First();
                        var article = (ServiceRequestItem)_serviceRequestService.GetArticleFromMaterial(material);
                        // Links the new article to the current request by its Id before the edit
                        // page receives it.
                        article.ServiceRequestId = ServiceRequest.Id;
                        await NavigationService.NavigateToAsync<IServiceRequestItem>("ArticleEditPage", article);
                    }
                    else
                    {
                        var articles = new List<ServiceRequestItem>();

                        materials.ForEach(material =>
                        {
                            var article = (ServiceRequestItem)_serviceRequestService.GetArticleFromMaterial(material);
                            article.ServiceRequestId = ServiceRequest.Id;
                            articles.Add(article);
                        });
                    
                        // Several matches go to the same edit page as a list of prepared articles
                        // rather than a single one.
                        await NavigationService.NavigateToAsync("ArticleEditPage", articles);
                    }
                }
                else
                {
                    await ShowWarningAsync(Localizer.GetText("Msg_NoMaterialFound"));
                }

                // The list is reloaded after a scan whether materials were found or not.
                await _LoadArticles();
            }
            else
            {
                // Without a pending scan, the list reloads through the base class's load command.
                LoadItemsCommand.Execute();
            }
        }

        /// <summary>
        /// Drops the cached commands, so any later access to a command property builds a new
        /// instance, then runs the base cleanup.
        /// </summary>
        public override void Destroy()
        {
            _itemTappedCommand = null;
            _addMaterialCommand = null;
            _deleteMaterialCommand = null;
            _scanCodeCommand = null;
            
            base.Destroy();
        }

        #endregion
    }
}
