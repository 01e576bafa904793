/*
 * Backs the pending-operations tab of the info screen. Whenever the tab becomes active, it reloads
 * the sync table infos from the info service and flattens their operations into one list. It then
 * refreshes the header text and search visibility, both of which depend on the count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class InfoOperationsTabViewModel  : BaseTabViewModel
    {
        private readonly Lazy<IInfoService> _infoService;
        private ObservableCollectionExt<TableOperation> _operations = new ObservableCollectionExt<TableOperation>();
        private string _searchText;

        public InfoOperationsTabViewModel(BaseServices baseServices, Lazy<IInfoService> infoService) : base(baseServices)
        {
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
        }


        #region Properties

        public ObservableCollectionExt<TableOperation> Operations
        {
            get => _operations;
            set => SetProperty(ref _operations, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        /// <summary>
        /// The empty-list text appears only when Operations holds zero items; a null collection
        /// after Destroy also yields null here.
        /// </summary>
        public string ListHeaderInfo => Operations?.Count == 0 ? Localizer.GetText("Lbl_NoPendingOperationsInList") : null;

        public bool IsSearchVisible => Operations?.Count > 0;

        #endregion

        #region Public

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            if (HasInitialized)
                return;

            HasInitialized = true;
        }

        public override async void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);

            if (IsActive)
            {
                // Fetched anew on every activation, so the list reflects the operations pending at
                // that moment.
                List<SyncTableInfo> syncTablesInfo = await _infoService.Value.GetSyncTableInfosAsync();

                // Operations is null after Destroy; the refill is then skipped, but the
                // notifications below still fire.
                if (Operations != null)
                {
                    // The existing collection is cleared and refilled in place. For example, two
                    // tables with three and one operations give four entries, in table order.
                    Operations.Clear();

                    foreach (SyncTableInfo tableInfo in syncTablesInfo)
                    {
                        Operations.AddRange(tableInfo.Operations, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    }
                }

                RaisePropertyChanged(nameof(ListHeaderInfo));
                RaisePropertyChanged(nameof(IsSearchVisible));
            }
        }

        public override void Destroy()
        {
            Operations = null;
            base.Destroy();
        }
        #endregion
    }
}
