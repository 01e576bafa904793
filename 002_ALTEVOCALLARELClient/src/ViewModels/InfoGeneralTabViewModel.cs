/*
 * Backs the general tab of the info screen. Each time the tab becomes active, it pulls the general
 * application infos from the info service and republishes them in ClientInfo. When the view model
 * is destroyed, it clears its lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class InfoGeneralTabViewModel : BaseTabViewModel
    {
        private readonly Lazy<IInfoService> _infoService;
        private List<Info> _clientInfo = new List<Info>();
        private ObservableCollectionExt<DataAccess.SyncTableInfo> _tablesInfo = new ObservableCollectionExt<DataAccess.SyncTableInfo>();
        private string _searchText;

        public InfoGeneralTabViewModel(BaseServices baseServices, Lazy<IInfoService> infoService) : base(baseServices)
        {
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
        }

        public List<Info> ClientInfo
        {
            get => _clientInfo;
            set => SetProperty(ref _clientInfo, value);
        }

        public ObservableCollectionExt<DataAccess.SyncTableInfo> TablesInfo
        {
            get => _tablesInfo;
            set => SetProperty(ref _tablesInfo, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        /// <summary>
        /// False when ClientInfo is null or empty, since a null count never compares greater than
        /// zero.
        /// </summary>
        public bool IsSearchVisible => ClientInfo?.Count > 0;

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // Only the first call sets the flag; the data itself is loaded on activation, not
            // here.
            if (HasInitialized)
                return;

            HasInitialized = true;
        }

        public override void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);

            if (IsActive)
            {
                // Show the application status info on GeneralTab
                ClientInfo = _infoService.Value.GetGeneralInfos();

                // IsSearchVisible is computed from ClientInfo and raises no notification of its
                // own, so it is announced after each reload.
                RaisePropertyChanged(nameof(IsSearchVisible));
            }
        }

        public override void Destroy()
        {
            // Setting through the properties raises change notifications, so bound views see the
            // lists go away.
            ClientInfo = null;
            TablesInfo = null;
            base.Destroy();
        }
    }
}
