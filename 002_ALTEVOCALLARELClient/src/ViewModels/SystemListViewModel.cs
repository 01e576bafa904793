/*
 * Lists service systems with text search and sorting under the service-systems sort group. A list
 * passed in as a navigation parameter is shown as given; otherwise showing the page runs the load
 * command, which synchronizes systems and then fetches them from a lazily resolved service.
 * Tapping a system opens its detail page with the system ID, and a separate command opens the page
 * for adding systems while the view model is not busy.
 */
namespace ALTEVO.CALLAREL.Client.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Settings;
    using ALTEVO.CALLAREL.Client.Logging.Abstractions;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Navigation;
    using ALTEVO.CALLAREL.Client.Services;
    using ALTEVO.CALLAREL.Client.ViewModels.Base;
    using Prism.Commands;
    using Syncfusion.ListView.XForms;

    public class SystemListViewModel : BaseListViewModel<IServiceSystem>
    {
        /// <summary>
        /// Set only from a navigation parameter; when present, showing the page uses it instead of
        /// loading from the service.
        /// </summary>
        private List<ServiceSystem> _systems;

        /// <summary>
        /// Lazy, so the service is created only when items are first loaded.
        /// </summary>
        private readonly Lazy<IServiceSystemService> _serviceSystemService;

        private DelegateCommand<ServiceSystem> _itemTappedCommand;
        private DelegateCommand _openAddSystemCommand;

        public SystemListViewModel(BaseServices baseServices, Lazy<IServiceSystemService> serviceSystemService, ISortSettings sortSettings)
            : base(baseServices, sortSettings)
        {
            _serviceSystemService = serviceSystemService ?? throw new ArgumentNullException(nameof(serviceSystemService));

            SortGroupId = PredefinedSortGroup.SortGroupServiceSystemsId;

            SearchPredicate = obj =>
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    return true;
                }

                if (obj is ServiceSystem m)
                {
                    // Fields are joined without separators and compared in lower case; for example
                    // Name "Pump" and Reference "A1" give "pumpa1", which also matches "pa" across
                    // the field boundary. Null fields join as empty text. Objects that are not
                    // ServiceSystem are filtered out whenever search text is present.
                    return (m.Name + m.Reference + m.SerialNumber + m.FullAddress).ToLower().Contains(SearchText.ToLower());
                }

                return false;
            };
        }

        private ObservableCollectionExt<IServiceSystem> _items = new ObservableCollectionExt<IServiceSystem>();

        public sealed override ObservableCollectionExt<IServiceSystem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public DelegateCommand<ServiceSystem> ItemTappedCommand
        {
            get => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<ServiceSystem>(async (m)
               => await _Open(m)));
            set => SetProperty(ref _itemTappedCommand, value);
        }

        public DelegateCommand OpenAddSystemCommand =>
            _openAddSystemCommand ?? (_openAddSystemCommand = new DelegateCommand(async ()
               => await OpenAddSystemCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));

        private async Task _Open(ServiceSystem system)
        {
            // The detail page opens only when the list is in Multiple selection mode; in any other
            // mode the tap is ignored.
            if (SelectMode != SelectionMode.Multiple)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, "SystemListViewModel - Open");

            // Sends the ID as a string, which SystemDetailViewModel reads to look the system up.
            await NavigationService.NavigateToAsync<string>("SystemDetailPage", system.Id);
        }

        private async Task OpenAddSystemCommandExecute()
        {
            await NavigationService.NavigateToAsync(NavigationConstants.SearchServiceSystem);
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            await RunSafe(_LoadSystems());
        }

        private async Task _LoadSystems()
        {
            // Synchronizes before reading, so the fetched list reflects the latest data.
            await _serviceSystemService.Value.SynchronizeAsync();

            var list = await _serviceSystemService.Value.GetServiceSystems();
            // A null result leaves the items already shown in place.
            if (list != null)
            {
                Items.Reset(list);

                Logger.Log(AnalyticsName.DataLoad, $"{Items.Count} Systems loaded.");
            }
        }

        public override Task InitializeAsync(Prism.Navigation.INavigationParameters parameters)
        {
            var value = NavigationService.GetParameterValue<List<ServiceSystem>>(parameters);
            if (value != null)
            {
                _systems = value;
            }

            return Task.CompletedTask;
        }

        public override void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A supplied list is shown as is, and no synchronization or load runs for it.
            if (_systems != null)
            {
                Items.Reset(_systems);
            }
            else
            {
                LoadItemsCommand.Execute();
            }
        }

        public override void Destroy()
        {
            // Dropping the cached command lets it be released; the getter builds a new one if it
            // is read again.
            _itemTappedCommand = null;

            base.Destroy();
        }
    }
}
